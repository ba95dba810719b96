/// <summary>
/// Declares a private nested shape of seven string auto-properties with no logic or validation.
/// </summary>
public class RecommendModel
{
    private class FieldModel
    {
        public string description { get; set; }

        public string icon { get; set; }

        public string icon2 { get; set; }

        public string id { get; set; }

        public string name { get; set; }

        public string type { get; set; }

        public string url { get; set; }
    }
}
