/*
 * Holds one discipline record read from JSON and turns it into display text. Ctype, which has no
 * JSON key attribute, picks the category (0 or 1), and Type picks one of the two labels within it.
 * Any other Ctype yields empty text, which hides the label through ShowTypeText.
 */
using System;
using Newtonsoft.Json;

namespace pridelia.Models.Principal
{
    public class PrincipalBean
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("type")]
        public byte Type { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("lesson")]
        public string Lesson { get; set; }

        public byte Ctype { get; set; }

        public string TypeText
        {
            get
            {
                // Type 0 gives the first label of a pair and any other Type gives the second; for
                // example, Ctype 1 with Type 3 gives the second label of case 1.
                switch (Ctype)
                {
                    case 0:
                        return Type == 0 ? "غيبت غيرموجه" : "غيبت موجه";
                    case 1:
                        return Type == 0 ? "تاخير غيرموجه" : "تاخير موجه";
                    default:
                        return string.Empty;
                }
            }
        }

        public string TypeTextColor
        {
            get
            {
                switch (Ctype)
                {
                    case 0:
                        // Both categories use the same mapping: Type 0 is shown in the danger
                        // colour and any other value in the success colour.
                        return this.Type == 0 ? StaticData.TEXT_DANGER_COLOR : StaticData.TEXT_SUCCESS_COLOR;
                    case 1:
                        return this.Type == 0 ? StaticData.TEXT_DANGER_COLOR : StaticData.TEXT_SUCCESS_COLOR;
                    default:
                        return StaticData.TEXT_DEFAULT_COLOR;
                }
            }
        }

        public bool ShowTypeText
        {
            get { return !string.IsNullOrWhiteSpace(TypeText); }
        }

        public string LessonText
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.Lesson))
                {
                    return $") کلاس درس {Lesson}(";
                }

                return string.Empty;
            }
        }

        public bool ShowLessonText
        {
            get { return !string.IsNullOrWhiteSpace(LessonText); }
        }

    }
}
