/*
 * Runs Program.Main with console output captured, then parses the printed lines: satiety on the
 * second line must exceed the first by more than 10, and meter counts must never fall and must end
 * at 4 or more.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StartTest : GameTest
{
	[Fact]
	public void TheStartPrintsTheDistanceGrowingAndTheSatietyRisingFromTheFood()
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Program.Main();
		}
		finally
		{
			// Restored in finally so that a throwing Main still leaves later code writing to the
			// real console.
			Console.SetOut(console);
		}
		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		float Number(string line, string pattern) => float.Parse(Regex.Match(line, pattern).Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		Assert.True(Number(lines[1], @"satiety ([\d.]+)") > Number(lines[0], @"satiety ([\d.]+)") + 10f);
		int[] meters = lines.Select(l => (int)Number(l, @"^\S+(?: \S+)?\s+(\d+) meters")).ToArray();
		Assert.True(meters.Last() >= 4 && meters.Zip(meters.Skip(1), (a, b) => b >= a).All(x => x));
	}
}
