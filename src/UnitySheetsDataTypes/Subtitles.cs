namespace UnitySheetsDataTypes
{
    /// <summary>
    /// Row of the subtitle sheet, in the column order of SheetSubtitles.labels. content_au has no
    /// language of its own in DTranslation and is not kept.
    /// </summary>
    public class Subtitles : DSubtitles
    {
        public Subtitles(string id, float duration, float[] timings, string[] content_en, string[] content_au, string[] content_cns, string[] content_cnt, string[] content_es, string[] content_pt, string[] content_ja, string[] content_fr, string[] content_de, string[] content_ru, string[] content_ko)
        {
            this.id = id;
            this.duration = duration;
            this.timings = timings;
            this.content_en = content_en;
            this.content_cns = content_cns;
            this.content_cnt = content_cnt;
            this.content_es = content_es;
            this.content_pt = content_pt;
            this.content_ja = content_ja;
            this.content_fr = content_fr;
            this.content_de = content_de;
            this.content_ru = content_ru;
            this.content_ko = content_ko;
        }
    }
}
