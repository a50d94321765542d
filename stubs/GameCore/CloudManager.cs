// Stand-in for the studio's shared package (GameCore.CloudManager): reads balance sheets from local CSV files instead of the online spreadsheet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace GameCore
{
	/// <summary>Reads the game's balance sheets.</summary>
	public static class CloudManager
	{
		/// <summary>
		/// Reads "&lt;folder&gt;/&lt;sheetId&gt;/&lt;sheetName&gt;.csv" (folder: CLOUD_SHEETS_DIR, else "sheets"):
		/// the first row names T's public fields, each later row is one T. Null when there is no such sheet.
		/// </summary>
		public static T[] ReadSheet<T>(string sheetId, string sheetName)
		{
			string folder = Environment.GetEnvironmentVariable("CLOUD_SHEETS_DIR");
			string path = Path.Combine(string.IsNullOrEmpty(folder) ? "sheets" : folder, sheetId, sheetName + ".csv");
			if (!File.Exists(path))
				return null;
			List<List<string>> rows = ParseCsv(File.ReadAllText(path));
			if (rows.Count == 0)
				return new T[0];

			// Columns that name no public field are skipped.
			var fields = new FieldInfo[rows[0].Count];
			for (int c = 0; c < fields.Length; c++)
				fields[c] = typeof(T).GetField(rows[0][c].Trim(), BindingFlags.Public | BindingFlags.Instance);

			var result = new T[rows.Count - 1];
			for (int r = 1; r < rows.Count; r++)
			{
				object item = Activator.CreateInstance<T>();
				for (int c = 0; c < fields.Length && c < rows[r].Count; c++)
				{
					// An empty cell leaves the field's default.
					if (fields[c] != null && rows[r][c] != "")
						fields[c].SetValue(item, ToType(rows[r][c], fields[c].FieldType));
				}
				result[r - 1] = (T)item;
			}
			return result;
		}

		static object ToType(string cell, Type type)
		{
			if (type == typeof(string))
				return cell;
			if (type.IsEnum)
				return Enum.Parse(type, cell.Trim());
			return Convert.ChangeType(cell.Trim(), type, CultureInfo.InvariantCulture);
		}

		/// <summary>Splits CSV text into rows of cells: quoted cells may hold commas, line breaks and "" for a quote. Blank lines are dropped.</summary>
		static List<List<string>> ParseCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i <= text.Length; i++)
			{
				char ch = i < text.Length ? text[i] : '\n';
				if (quoted)
				{
					if (ch != '"')
						cell.Append(ch);
					else if (i + 1 < text.Length && text[i + 1] == '"')
						cell.Append(text[++i]);
					else
						quoted = false;
				}
				else if (ch == '"')
					quoted = true;
				else if (ch == ',' || ch == '\n')
				{
					row.Add(cell.ToString());
					cell.Clear();
					if (ch == '\n')
					{
						if (row.Count > 1 || row[0] != "")
							rows.Add(row);
						row = new List<string>();
					}
				}
				else if (ch != '\r')
					cell.Append(ch);
			}
			return rows;
		}
	}
}
