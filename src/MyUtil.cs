using System.Text.RegularExpressions;

public class MyUtil
{
    /// <summary>
    /// The number in s: "Ship_Show/7" gives 7.
    /// </summary>
    public static int getNum(string s)
    {
        return int.Parse(Regex.Match(s, "[0-9]+").Value);
    }
}
