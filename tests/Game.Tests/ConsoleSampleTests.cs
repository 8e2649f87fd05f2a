/*
 * Runs the GalteLio console program's Main by reflection inside a temporary folder, with standard
 * input and output redirected. It checks the sample.xml written there and that the one input line
 * is consumed even when saving fails. The fields capture the working folder and console streams at
 * construction, and Dispose restores them and deletes the folder.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

// The console sample writes sample.xml in the working folder, then waits for one line.
public class ConsoleSampleTests : IDisposable
{
	readonly string folder = Directory.CreateTempSubdirectory("sample").FullName;
	readonly string home = Environment.CurrentDirectory;
	readonly TextReader stdin = Console.In;
	readonly TextWriter stdout = Console.Out;

	public void Dispose()
	{
		Environment.CurrentDirectory = home;
		Console.SetIn(stdin);
		Console.SetOut(stdout);
		Directory.Delete(folder, true);
	}

	// Runs the program's Main with one line waiting on standard input; returns what it printed.
	string Run(StringReader input)
	{
		Environment.CurrentDirectory = folder;
		StringWriter output = new StringWriter();
		Console.SetIn(input);
		Console.SetOut(output);
		// Main is looked up as a static non-public method and invoked with an empty argument
		// array.
		Type main = Assembly.Load("GalteLio").GetType("GalteLio.MainClass");
		main.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
		return output.ToString();
	}

	[Fact]
	public void WritesTheSampleDocumentAndWaitsForALine()
	{
		StringReader input = new StringReader("done\n");
		Run(input);

		Assert.Equal("<?xml version=\"1.0\"?>\n<ROOT>This is the text of the root element<SampleElement>The text of the sample element</SampleElement></ROOT>",
			File.ReadAllText(Path.Combine(folder, "sample.xml")).Replace("\r\n", "\n"));
		// Peek returning -1 shows the waiting line was read.
		Assert.Equal(-1, input.Peek());
	}

	[Fact]
	public void AFailedSavePrintsTheErrorAndStillWaits()
	{
		// A directory named sample.xml makes the save fail; the printed error is expected to name
		// the file.
		Directory.CreateDirectory(Path.Combine(folder, "sample.xml"));
		StringReader input = new StringReader("done\n");

		string printed = Run(input);

		Assert.Contains("sample.xml", printed);
		Assert.Equal(-1, input.Peek());
	}
}
