/*
 * Builds a DateTime from a semicolon-separated list of key=value fields, reading the values by
 * position.
 */
using System;
public class TimeTool
{

    public static DateTime ToDateTime(string str)
    {
		string[] strs = str.Split (';');
  
		for (int i=0; i<strs.Length; i++) {
			// Removes CRLF breaks so they don't end up inside the parsed values.
			strs[i]=strs[i].Replace("\r\n",string.Empty);
		}

		// Indexes 1 to 3 are year, month and day and 5 to 7 are time; fields 0 and 4 are ignored,
		// and fewer than eight fields throw.
		string strYear = strs [1].Split('=') [1];
		string strMonth = strs [2].Split('=') [1];
		string strDay = strs [3].Split('=') [1];
		string strHour = strs [5].Split('=') [1];
		string strMinute = strs [6].Split('=') [1];
		string strSecond = strs [7].Split('=') [1];
		DateTime date = DateTime.Parse (strYear + "-" + strMonth + "-" + strDay + " " + strHour + ":" + strMinute + ":" + strSecond);
		return date;
    }
}
