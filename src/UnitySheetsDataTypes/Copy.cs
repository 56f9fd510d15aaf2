namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the copy sheet: one text per language, in DTranslation's columns.
    /// </summary>
    public class Copy : DTranslation
    {
        public Copy(string id, string en, string es, string cns, string cnt, string de, string ru, string pt, string fr, string ja, string ko)
        {
            this.id = id;
            this.en = en;
            this.es = es;
            this.cns = cns;
            this.cnt = cnt;
            this.de = de;
            this.ru = ru;
            this.pt = pt;
            this.fr = fr;
            this.ja = ja;
            this.ko = ko;
        }
    }
}
