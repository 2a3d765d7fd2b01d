/*
 * Splits a stamp string on '-', ' ' and ':' and parses the pieces in turn into year, month, day,
 * hour, minute and second, leaving -1 in any field the text runs out before. The get…String
 * methods left-pad a field with zeros to a given width, and getTotalSecond converts the fields to
 * seconds past a fixed base date, floored at zero.
 */
using System;

public class timeStamp
{
	public int year = -1;
	public int month = -1;
	public int day = -1;
	public int hour = -1;
	public int minute = -1;
	public int second = -1;
	
	/// <summary>
	/// startIndex chooses which field the first piece fills, so a startIndex of 3 makes "12:34:56"
	/// fill hour, minute and second. Parsing stops after second or at the first empty piece, which
	/// two separators in a row also produce, and a non-numeric piece makes UInt32.Parse throw.
	/// </summary>
	public timeStamp(string stamp, int startIndex = 0)
	{
		int i = startIndex;			// 見る箇所
		int index = 0;
		bool used = false;
		while( false == used )
		{
			string str = this.separate( stamp.ToCharArray(), ref index );
			if( str == string.Empty )
				break;
			switch( i )
			{
			case 0:
				this.year = (int)UInt32.Parse( str );
				break;
			case 1:
				this.month = (int)UInt32.Parse( str );
				break;
			case 2:
				this.day = (int)UInt32.Parse( str );
				break;
			case 3:
				this.hour = (int)UInt32.Parse( str );
				break;
			case 4:
				this.minute = (int)UInt32.Parse( str );
				break;
			case 5:
				this.second = (int)UInt32.Parse( str );
				used = true;
				break;
			}
			i++;
		}
	}
	
	
	private string separate(char[] cArray, ref int index)
	{
		char c;
		string buf = string.Empty;
		int length = cArray.Length;
		
		bool used = false;
		while( false == used && index < length )
		{
			c = cArray[index];
			if( c == '-' ) {
				index += 1;
				break;
			} 
			if( c == ' ' ) {
				index += 1;
				break;
			} 
			if( c == ':' ) {
				index += 1;
				break;
			}
			buf += c;
			index += 1;
			if( index >= length )
				used = true;
		}
		return buf;
	}
	
	public string getYearString(bool lastTwo=false)
	{
		if(lastTwo){
			string s=year.ToString();
			return s.Substring(2);
		}
		return year.ToString();
	}
	
	public string getMonthString(int len=2)
	{
		string s = month.ToString();
		return fech(s, len);
	}
	public string getDayString(int len=2)
	{
		string s = day.ToString();
		return fech(s, len);
	}
	public string getHourString(int len=2)
	{
		string s = hour.ToString();
		return fech(s, len);
	}
	public string getMinuteString(int len=2)
	{
		string s = minute.ToString();
		return fech(s, len);
	}
	public string getSecondString(int len=2)
	{
		string s = second.ToString();
		return fech(s, len);
	}
	
	/// <summary>
	/// Pads on the left, so fech("7", 2) gives "07", while a string already len characters long or
	/// longer comes back unchanged.
	/// </summary>
	private string fech(string s, int len)
	{
		if( s.Length < len ) {
			string ret = string.Empty;
			for(int i=0; i< (len-s.Length) ;i++) {
				ret = ret + "0";
			}
			return ret + s;
		}
		return s;
	}
	
	public int getTotalSecond()
	{
		DateTime t0 = new DateTime(year, month, day, hour, minute, second);
		DateTime t1 = DateTime.Parse("2012/1/1");
		int sub = (int)(t0 - t1).TotalSeconds;
		
		return sub>0?sub:0;
	}
	
}
