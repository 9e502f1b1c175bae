/*
 * Validates an ID card number and reports the holder's sex and adult status. TryValidate wraps
 * Validate, turns any exception into a false return with its text in err, and logs the outcome.
 * Validate widens a 15-digit number to 18 characters. It then checks, in order, the length, the
 * first 17 digits, the two-digit leading code, the birth date at positions 6 to 13 and the final
 * check character; each failure returns false with a message. Sex and adulthood are read only
 * after every check passes.
 */
using UnityEngine;
using System;

internal class IdentificationValidator
{
	#region const

	private const int ADULT_AGE = 18;

	#endregion //const

	//校验码中每一位对应的权位数
    static int[] checkCodeWeight = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3,
                       7, 9, 10, 5, 8, 4, 2 };
    /// <summary>
    /// Indexed by the weighted digit sum modulo 11 to give the expected last character.
    /// </summary>
    static char[] checkCode = { '1', '0', 'X', '9', '8', '7', '6',
                       '5', '4', '3', '2' };


	public static bool TryValidate(string cardId, out bool result, out bool isMale, out bool isAdult, out string err)
	{
        result = false;
        isMale = false;
        isAdult = false;
		err = string.Empty;
		try
		{
			// A true return here only means no exception was thrown; the validity is in result.
			result = Validate(cardId,out isMale, out isAdult, out err);
			return true;
		}
		catch(Exception e)
		{
			err = e.ToString();
			return false;
		}
        finally
        {
            Debug.Log(string.Format("!!! Verify Card id [<b>result</b>:{0}][<b>isMale</b>:{1}][<b>isAdult</b>:{2}][<b>err</b>:{3}]",
                result, isMale, isAdult, err));
        }
	}

	private static bool Validate(string cardId, out bool isMale, out bool isAdult, out string err)
	{
		isMale = false;
		isAdult = false;
		err = string.Empty;
		if(isFifteenCharacters(cardId))
		{
			if(!isFifteenDigit(cardId))
			{
				err = "15位身份证号码不全是数字";
				return false;
			}
			cardId = upToEighteenCardId(cardId);
		}

		if(!isEighteenCharacters(cardId))
		{
			err = "身份证号码不是18位或15位";
			return false;
		}

		if(!isTopSeventeenDigit(cardId))
		{
			err = "身份证号码前17位不全是数字";
			return false;
		}

		if(!isAreaCodeRight(cardId))
		{
			err = "身份证号码地区码错误";
			return false;
		}

		if(!isBirthDateCodeRight(cardId))
		{
			err = "身份证号码出生日期错误";
			return false;
		}
		
		if(!isCheckCodeRight(cardId))
		{
			err = "身份证号码验证码错误";
			return false;
		}
		
		isMale = isMaleCard(cardId);
		isAdult = isAdultCard(cardId);
		return true;
	}

	private static bool isFifteenCharacters(string cardId)
	{
        if(string.IsNullOrEmpty(cardId)) return false;
		return cardId.Length == 15;
	}

	private static bool isFifteenDigit(string cardId)
	{
		for(int i = 0; i < 15; i++)
		{
			if(cardId[i] < '0' || cardId[i] > '9') return false;
		}
		return true;
	}

	private static string upToEighteenCardId(string fifteenCardId)
	{
		// The date at positions 6 to 11 holds a two-digit year, so prefixing "19" turns yyMMdd
		// into 19yyMMdd; the check character is then computed over the 17 characters this yields
		// (6 + 2 + 9).
		string s1 = fifteenCardId.Substring(0, 6);
		string s2 = "19" + fifteenCardId.Substring(6);
		char checkCode = calculateCheckCode(s1 + s2);
		string eighteenCardId = s1 + s2 + checkCode;
		return eighteenCardId;
	}

	private static bool isEighteenCharacters(string cardId)
	{
        if(string.IsNullOrEmpty(cardId)) return false;
        // ADULT_AGE is 18, so this accepts exactly 18 characters.
        return cardId.Length == ADULT_AGE;
	}

	private static bool isTopSeventeenDigit(string cardId)
	{		
		for(int i=0; i<17; i++)
		{
			if(cardId[i] < '0' || cardId[i] > '9') return false;
		}
		return true;
	}

	private static bool isCheckCodeRight(string cardId)
	{
		// Upper-casing lets a lower-case 'x' match 'X'.
		char c4 = char.ToUpper(cardId[17]);
		if(c4 != calculateCheckCode(cardId)) return false;
		return true;
	}

	private static bool isAreaCodeRight(string cardId)
	{
		string s = cardId.Substring(0, 2);
		// The first 17 characters are already known to be digits here, so the parse cannot fail;
		// codes outside 11 to 65 are rejected.
		int areacode = int.Parse(s);
		if(areacode < 11 || areacode > 65)	return false;
		return true;
	}

	private static bool isBirthDateCodeRight(string cardId)
	{
		if(!checkDate(cardId.Substring(6, 8)))   return false;
		return true;
	}

	private static bool isMaleCard(string cardId)
	{
		// The parity of digits 14 to 16 equals the parity of digit 16, e.g. "123" is odd and means
		// male.
		string s = cardId.Substring(14, 3);		
		int n = int.Parse(s);
		return n % 2 == 0 ? false : true;
	}
	
	private static bool isAdultCard(string cardId)
	{
		string birthDate = cardId.Substring(6, 8);
		int year = int.Parse(birthDate.Substring(0, 4));
		int month = int.Parse(birthDate.Substring(4, 2));
		int day = int.Parse(birthDate.Substring(6, 2));
		// Dates are compared as yyyyMMdd integers with the year moved forward 18, e.g. a 20050301
		// birth gives 20230301 and the holder is adult from that day; a 29 February birth becomes
		// adult on 1 March in a non-leap year, because 0229 sorts before 0301.
		int birthDateFinal = (year+ADULT_AGE)*10000 + month*100 + day;
		DateTime now = DateTime.Now;
		int nowDate = now.Year * 10000 + now.Month * 100 + now.Day;
		if(nowDate < birthDateFinal) return false;
		return true;
	}

	/**
	 * 计算最后一位校验码
	 * 
	 * @param eighteenCardId
	 */
	private static char calculateCheckCode(string eighteenCardId)
	{
		// An 18-character input drops its last character; for any length other than 17 after that,
		// the index stays 0 and '1' is returned.
		int checkCodeIndex = 0;
		if(isEighteenCharacters(eighteenCardId))
		{
			eighteenCardId = eighteenCardId.Substring(0, 17);
		}
		if(eighteenCardId.Length == 17)
		{
			int sum = 0;
			for(int i=0; i<17; i++)
			{
				// Each digit is multiplied by the weight at the same position; e.g. a sum of 23
				// gives 23 % 11 = 1 and the character '0'.
				sum += checkCodeWeight[i]* int.Parse(eighteenCardId.Substring(i, 1));
			}
			checkCodeIndex = sum % 11;
		}
		return checkCode[checkCodeIndex];
	}
	
	private static bool checkDate(string strDate)
	{
		DateTime now = DateTime.Now;
		int nowDate = now.Year * 10000 + now.Month * 100 + now.Day;
		// The whole date is first compared with today's yyyyMMdd as a number, so future dates fail
		// before their parts are checked.
		if(int.Parse(strDate)>nowDate) 	return false;
		
		string year = strDate.Substring(0, 4);
		int y = int.Parse(year);
		if(!checkYear(y))  return false;
		
		string month = strDate.Substring(4, 2);
		int m = int.Parse(month);
		if(!checkMonth(m))  return false;
		
		string day = strDate.Substring(6, 2);
		int d = int.Parse(day);
		if(!checkDay(y, m, d))  return false;
		
		return true;
	}
	
	private static bool checkYear(int year)
	{
		int end_year = DateTime.Now.Year;
		if(year<1900 || year>end_year) return false;
		return true;
	}

	private static bool checkMonth(int month)
	{
		if(month<=0 || month>12) return false;
		return true;
	}

	private static bool checkDay(int year, int month, int day)
	{
		// The day must lie between 1 and the month's length, e.g. 29 is accepted for February only
		// in a leap year.
		if(day>getDaysCountByYearAndMonth(year, month) || 
		   day<=0)     return false;
		return true;
	}
	
	private static int getDaysCountByYearAndMonth(int year, int month)
	{
		int[] days_of_month = getDaysCountOfEveryMonthByYear(year);
		// The month is 1-based and checkDate has already limited it to 1 to 12, so month-1 indexes
		// the table.
		return days_of_month[month-1];
	}
	
	private static int[] getDaysCountOfEveryMonthByYear(int year)
	{
		int[] days_of_month = new int[]{31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31};
		if(isLeapYear(year))
		{
			days_of_month[1] = 29;
		}
		return days_of_month;
	}

	private static bool isLeapYear(int year)
	{
		// Gregorian rule: 2000 is a leap year and 1900 is not.
		return (year%4==0 && year%100!=0) || year%400==0;
	}
}
