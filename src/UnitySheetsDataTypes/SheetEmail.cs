/*
 * Holds two Email rows, keyed by id for the Sheet base class. Each row's first string also appears
 * in a SheetLevel row, and each row's sixth string equals the id of a SheetSound row.
 */
namespace UnitySheetsDataTypes
{
    public class SheetEmail : Sheet<Email>
    {
        private Email[] _rows = new Email[2] {
            new Email("email_welcome", "txt_email_welcome_subject", "txt_email_welcome_sender", "txt_email_welcome_body", "06.14.2066", "email_welcome_vo", 14.0f, ""),
            new Email("email_final", "txt_email_final_subject", "txt_email_final_sender", "txt_email_final_body", "06.14.2066", "email_final_vo", 14.0f, "")
        };

        public SheetEmail()
        {
        }

        protected override Email[] rows { get { return _rows; } }

        protected override string idOf(Email row) { return row.id; }
    }
}
