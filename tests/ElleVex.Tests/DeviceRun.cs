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

		public string Data { get; } = Path.Combine(Path.GetTempPath(), "ellevex-test-" + Guid.NewGuid().ToString("N"));

		public DeviceRun(params string[] settings)
		{
			_settings = settings;
		}

		public static string Device
		{
			get
			{
				var dir = new DirectoryInfo(AppContext.BaseDirectory);
				var configuration = dir.Parent.Name;
				while (!File.Exists(Path.Combine(dir.FullName, "ElleVex.sln")))
					dir = dir.Parent;
				return Path.Combine(dir.FullName, "stubs", "Device", "bin", configuration, "net10.0", "ElleVex.Stubs.Device.dll");
			}
		}

		public List<string> Run(params string[] commands)
		{
			var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			start.ArgumentList.Add(Device);
			foreach (var a in new[] { "--data", Data }.Concat(_settings))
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
