using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ElleVex.Tests
{
	/// <summary>
	/// Runs the device stand-in (the built stubs/Device) as a subprocess with its own temporary data
	/// folder: settings as arguments, commands on standard input. Run returns the printed screens: [0]
	/// after the start, [i] after the i-th command (each screen's lines, without the "> command" echo).
	/// </summary>
	public sealed class DeviceRun : IDisposable
	{
		readonly string[] _settings;
		string _program = Device;

		/// <summary>The example's screen and its device settings (CityGuide runs); settable between runs.</summary>
		public string[] Screen { get; set; } = new string[0];

		public string Data { get; } = Path.Combine(Path.GetTempPath(), "ellevex-test-" + Guid.NewGuid().ToString("N"));

		public DeviceRun(params string[] settings)
		{
			_settings = settings;
		}

		/// <summary>Runs the built example examples/CityGuide on the device: the screen (e.g. "poi", "1") and settings.</summary>
		public static DeviceRun CityGuide(params string[] screen) =>
			new DeviceRun { _program = Built(Path.Combine("examples", "CityGuide"), "CityGuide.dll"), Screen = screen };

		public static string Device => Built(Path.Combine("stubs", "Device"), "ElleVex.Stubs.Device.dll");

		static string Built(string project, string assembly)
		{
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			var configuration = dir.Parent.Name;
			while (!File.Exists(Path.Combine(dir.FullName, "ElleVex.sln")))
				dir = dir.Parent;
			return Path.Combine(dir.FullName, project, "bin", configuration, "net10.0", assembly);
		}

		public List<string> Run(params string[] commands)
		{
			var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			start.ArgumentList.Add(_program);
			foreach (var a in Screen.Concat(new[] { "--data", Data }).Concat(_settings))
				start.ArgumentList.Add(a);
			using var process = Process.Start(start);
			foreach (var c in commands)
				process.StandardInput.WriteLine(c);
			process.StandardInput.Close();
			var output = process.StandardOutput.ReadToEndAsync();
			if (!process.WaitForExit(180_000))
				process.Kill();
			var screens = output.Result.Split("====\n").Where(s => s.Contains("----\n"))
				.Select(s => s.Substring(s.IndexOf("----\n") + 5)).ToList();
			if (screens.Count != commands.Length + 1 || process.ExitCode != 0)
				throw new Exception("the device ended early:\n" + output.Result);
			return screens;
		}

		/// <summary>The app's stored properties (Application.Properties) in the data folder.</summary>
		public string Properties => File.ReadAllText(Path.Combine(Data, "properties.json"));

		public void Dispose()
		{
			if (Directory.Exists(Data))
				Directory.Delete(Data, true);
		}
	}
}
