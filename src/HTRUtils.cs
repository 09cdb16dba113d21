using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

public static class HTRUtils
{
	/// <summary>
	/// Seconds as m:ss:cc, hundredths truncated as the HUD shows them: 75.456 gives "1:15:45".
	/// </summary>
	public static string FmtTime(float tempo)
	{
		// The small margin keeps a value read back by GetFromFmtTime (e.g. 75.45f, stored as
		// 75.4499969) on the hundredth it came from.
		int centesimos = (int)Math.Floor(tempo * 100.0 + 0.01);
		int minutos = centesimos / 6000;
		int segundos = centesimos / 100 % 60;
		int cent = centesimos % 100;
		return minutos + ":" + (segundos < 10 ? "0" : "") + segundos + ":" + (cent < 10 ? "0" : "") + cent;
	}

	/// <summary>
	/// The server sends the best lap as seconds in text.
	/// </summary>
	public static string FmtTime(string segundos)
	{
		return FmtTime(float.Parse(segundos, CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Inverse of FmtTime: "1:15:45" gives 75.45.
	/// </summary>
	public static float GetFromFmtTime(string tempo)
	{
		string[] partes = tempo.Split(':');
		int minutos = int.Parse(partes[0], CultureInfo.InvariantCulture);
		int segundos = int.Parse(partes[1], CultureInfo.InvariantCulture);
		int cent = int.Parse(partes[2], CultureInfo.InvariantCulture);
		return (minutos * 6000 + segundos * 100 + cent) / 100f;
	}

	/// <summary>
	/// "a|b|c", the form PlayerPrefsX.ConvertStringtoIntArray reads; an empty array gives "".
	/// </summary>
	public static string IntArrayToString(int[] valores)
	{
		return string.Join("|", valores);
	}

	public static string Md5Sum(string texto)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(texto));
		StringBuilder hex = new StringBuilder();
		foreach (byte b in hash)
			hex.Append(b.ToString("x2"));
		return hex.ToString();
	}

	public static string GetRandomCoseno()
	{
		return Math.Cos(UnityEngine.Random.Range(0, int.MaxValue)).ToString(CultureInfo.InvariantCulture);
	}

	public static bool IsValidEmail(string email)
	{
		return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}
}
