/*
 *	This is a script for reading values from CSV files in C#.
 * 
 *	Use LoadFromFile() to parse a CSV file. It calls the
 *	lineReader delegate for each line in the CSV file. You could use
 *	LoadFromString() to parse CSV data from a string as well.
 */

using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Parses CSV text with double-quoted fields and doubled quotes as literal quotes, calling the
/// delegate once per record.
/// </summary>
public class fgCSVReader
{
	public delegate void ReadLineDelegate(int line_index, List<string> line);

	public static void LoadFromFile(string file_name, ReadLineDelegate line_reader)
	{
		LoadFromString(File.ReadAllText(file_name), line_reader);
	}

	public static void LoadFromString(string file_contents, ReadLineDelegate line_reader)
	{
		int end = file_contents.Length;
		int pos = 0;
		// The same list is cleared after each callback, so a reader that keeps it must copy it.
		List<string> line = new List<string>();
		int line_index = 0;
		StringBuilder cur = new StringBuilder("");

		bool in_quotes = false;

		while (pos < end)
		{
			char c = file_contents[pos++];

			switch (c)
			{
				case '"':
					if (!in_quotes)
					{
						in_quotes = true;
						break;
					}
					// A closing quote as the final character ends the record straight away.
					if (pos == end)
					{
						in_quotes = false;
						goto case '\n';
					}
					if (file_contents[pos] == '"')
					{
						cur.Append('"');
						pos++;
						break;
					}
					in_quotes = false;
					break;

				case '\n':
				case ',':
					if (in_quotes)
					{
						cur.Append(c);
						break;
					}
					line.Add(cur.ToString());
					cur.Length = 0;
					// A comma just closes the field; a final comma leaves the record to the end
					// below, which adds its trailing empty field. A newline, or a closing quote as
					// the final character, ends the record here.
					if (c == ',') break;
					line_reader(line_index++, line);
					line.Clear();
					break;

				// Carriage returns are dropped everywhere, even inside quotes, so CRLF and LF
				// input parse alike.
				case '\r':
					break;

				default:
					cur.Append(c);
					break;
			}
		}

		// Emits a final record without a trailing newline; fully empty input calls the delegate
		// zero times.
		if (cur.Length > 0 || line.Count > 0)
		{
			line.Add(cur.ToString());
			cur.Length = 0;
			line_reader(line_index++, line);
			line.Clear();
		}
	}
}
