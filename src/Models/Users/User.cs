/*
 * Holds the user profile read from JSON, plus a locally kept password, and derives display and
 * token strings from it.
 */
using Newtonsoft.Json;
using pridelia.Security;
using pridelia.Utility;
namespace pridelia.Models.Users
{
    public class User
    {
       

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("family")]
        public string Family { get; set; }

        [JsonProperty("scourse")]
        public string Scourse { get; set; }

        [JsonProperty("ssemester")]
        public string Ssemester { get; set; }

        [JsonProperty("sclass")]
        public string Sclass { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        [JsonProperty("parent")]
        public bool Parent { get; set; }

        public string Password { get; set; }

        public string NameAndFamily { get { return $"{Name} {Family}"; } }

        public string Type {  get { return (Parent) ? "PS" : "S"; } }

        public static string USER_TOKEN_HEADER_NAME = "wt";

        /// <summary>
        /// The token input joins Id, Code, Type, Scourse (base64 via Utility.Encode64), Ssemester
        /// and Sclass with semicolons before EncDec.PreEncrypt is applied, so changing any of them
        /// changes the token.
        /// </summary>
        public string Token { get { return EncDec.PreEncrypt($"{Id};{Code};{Type};{Utility.Utility.Encode64(Scourse)};{Ssemester};{Sclass}"); } }

        /// <summary>
        /// Compares only the five profile fields that Update copies, not Id, Code or Password; this
        /// overloads object.Equals rather than overriding it.
        /// </summary>
        public bool Equals(User user)
        {
            return Name == user.Name && Family == user.Family && Scourse == user.Scourse && Ssemester == user.Ssemester && Sclass == user.Sclass;
        }

        public void Update(User user)
        {
            this.Name = user.Name;
            this.Family = user.Family;
            this.Scourse = user.Scourse;
            this.Ssemester = user.Ssemester;
            this.Sclass = user.Sclass;
        }

        public void Logout()
        {
            // Clearing Code makes SchoolUser.ValidUser return false.
            this.Code = "";
            this.Password = "";
        }
    }
}
