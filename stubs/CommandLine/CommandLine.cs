// Stand-in for the CommandLineParser 1.x package, which is not served here: only the members
// that SelsaTor's Options.cs and Form1.cs use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CommandLine
{
	[AttributeUsage(AttributeTargets.Property)]
	public class OptionAttribute : Attribute
	{
		public OptionAttribute(string shortName, string longName)
		{
			ShortName = shortName;
			LongName = longName;
		}

		public string ShortName { get; private set; }
		public string LongName { get; private set; }
		public string HelpText { get; set; }
		public bool Required { get; set; }
		public object DefaultValue { get; set; }
	}

	/// <summary>
	/// Marks the method that returns the usage text, written out when parsing fails.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class HelpOptionAttribute : Attribute
	{
	}

	public class CommandLineParser
	{
		public static readonly CommandLineParser Default = new CommandLineParser();

		/// <summary>
		/// Sets each [Option] property from "-short value" or "--Long value"; an absent option
		/// gets its DefaultValue. Fails on a missing required option, an unknown option or an
		/// option without a value.
		/// </summary>
		public bool ParseArguments(string[] args, object options)
		{
			var declared = options.GetType().GetProperties()
				.Select(p => new { Property = p, Option = p.GetCustomAttribute<OptionAttribute>() })
				.Where(o => o.Option != null).ToList();
			var given = new HashSet<PropertyInfo>();
			foreach (var o in declared)
			{
				o.Property.SetValue(options, o.Option.DefaultValue);
			}
			for (int i = 0; i < args.Length; i += 2)
			{
				var o = declared.FirstOrDefault(d => args[i] == "-" + d.Option.ShortName || args[i] == "--" + d.Option.LongName);
				if (o == null || i + 1 == args.Length)
				{
					return Fail(options);
				}
				o.Property.SetValue(options, args[i + 1]);
				given.Add(o.Property);
			}
			if (declared.Any(o => o.Option.Required && !given.Contains(o.Property)))
			{
				return Fail(options);
			}
			return true;
		}

		private static bool Fail(object options)
		{
			MethodInfo help = options.GetType().GetMethods().FirstOrDefault(m => m.GetCustomAttribute<HelpOptionAttribute>() != null);
			if (help != null)
			{
				Console.Error.Write(help.Invoke(options, null));
			}
			return false;
		}
	}
}
