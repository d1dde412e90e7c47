/*
 * Rates a non-null password. An empty string gives Blank, and any character other than an ASCII
 * digit or letter gives Invalid. Otherwise the score starts at 1 and gains a point each for length
 * five or more, length seven or more, a digit, a lowercase letter and an uppercase letter, giving
 * a range of 1 to 6.
 */
namespace pridelia.Security
{
    public static class Password
    {
        public static PasswordScore CheckStrength(string password)
        {
            int score = 0;

            if (password.Length < 1)
                return PasswordScore.Blank;            

            bool num = false;
            bool low = false;
            bool big = false;

            // See http://en.wikipedia.org/wiki/List_of_Unicode_characters
            foreach (char c in password)
            {
                int i = c;
                // These are ASCII ranges: 48–57 is '0'–'9', 97–122 is 'a'–'z' and 65–90 is
                // 'A'–'Z'.
                bool is_number = (i >= 48 && i <= 57);
                bool is_lower = (i >= 97 && i <= 122);
                bool is_upper = (i >= 65 && i <= 90);                

                if (is_number)
                    num = true;
                if (is_lower)
                    low = true;
                if (is_upper)
                    big = true;

                if (!(is_number || is_lower || is_upper))
                    return PasswordScore.Invalid;
            }
            score++;

            if (password.Length >= 5)
                score++;
            if (password.Length >= 7)
                score++;
            if (num)
                score++;
            if (low)
                score++;
            if (big)
                score++;

            // The cast depends on PasswordScore values matching these counts. For example, "abc12"
            // scores 1 + 1 (length 5) + 1 (digit) + 1 (lowercase) = 4.
            return (PasswordScore)score;
        }
    }
}
