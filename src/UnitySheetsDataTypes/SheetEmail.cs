using System.Collections;

namespace UnitySheetsDataTypes
{
    public class SheetEmail : IEnumerable
    {
        public string[] labels = new string[] { "id","subject","sender","body","date","soundId","duration","specialBuildFlag" };
        private Email[] _rows = new Email[2] {
            new Email("email_welcome", "txt_email_welcome_subject", "txt_email_welcome_sender", "txt_email_welcome_body", "06.14.2066", "email_welcome_vo", 14.0f, ""),
            new Email("email_final", "txt_email_final_subject", "txt_email_final_sender", "txt_email_final_body", "06.14.2066", "email_final_vo", 14.0f, "")
        };

        public SheetEmail()
        {
        }

        public int Length { get { return _rows.Length; } }

        public Email this[int index] { get { return _rows[index]; } }

        /// <summary>
        /// Null for a missing or empty id.
        /// </summary>
        public Email this[string id]
        {
            get
            {
                if (string.IsNullOrEmpty(id))
                    return null;
                for (int i = 0; i < _rows.Length; i++)
                {
                    if (_rows[i] != null && _rows[i].id == id)
                        return _rows[i];
                }
                return null;
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < _rows.Length; i++)
            {
                if (_rows[i] != null)
                    yield return _rows[i];
            }
        }
    }
}
