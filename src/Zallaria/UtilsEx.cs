/*
 * Turns text into Base64 of its UTF-8 bytes; for example, "Hi" gives "SGk=".
 */
using System;
using System.Text;

public static class UtilsEx
{
	public static string ConvertStringToBase64(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}
}
