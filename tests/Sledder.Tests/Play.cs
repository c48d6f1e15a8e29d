using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Sledder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sledder.Tests
{
    /// <summary>
    /// Runs the game as the program does, on an input script, and hands back what it printed.
    /// Save files go to a temporary home folder.
    /// </summary>
    static class Play
    {
        public static string Home = Path.Combine(Path.GetTempPath(), "sledder-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>What the last run left of its script unread.</summary>
        public static string Unread;

        public static string Run(string script, Game1 game = null)
        {
            Environment.SetEnvironmentVariable("HOME", Home);
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            StringReader input = new StringReader(script);
            Console.SetIn(input);
            Console.SetOut(output);
            try
            {
                using (game = game ?? new Game1())
                {
                    game.Run();
                }
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            Unread = input.ReadToEnd();
            string printed = output.ToString();
            Assert.DoesNotContain("Big exception", printed);
            Assert.DoesNotContain("Exception in", printed);
            return printed;
        }

        /// <summary>The same, for the full version: the trial check is lifted for this run alone.</summary>
        public static string RunFull(string script)
        {
            Guide.SimulateTrialMode = false;
            try
            {
                return Run(script);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        /// <summary>A game that has initialized and loaded the first hill, and stopped.</summary>
        public static Game1 Loaded()
        {
            Game1 game = new Game1();
            Run("", game);
            return game;
        }

        // Title menu, "1 player", the first hill with its fly-in skipped: the countdown starts.
        public const string ToFirstHill = "wait 30\nEnter\nwait 60\nEnter\nwait 60\nEnter\nwait 100\nEnter\n";

        public static object Call(object target, string method, params object[] args)
        {
            Type[] types = Array.ConvertAll(args, a => a.GetType());
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
            return m.Invoke(target, args);
        }

        public static object Get(object target, string field)
        {
            return Field(target, field).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            Field(target, field).SetValue(target, value);
        }

        static FieldInfo Field(object target, string field)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null)
                    return info;
            }
        }

        /// <summary>The frame lines from the first one containing text on.</summary>
        public static string After(string printed, string text)
        {
            int at = printed.IndexOf(text, StringComparison.Ordinal);
            Assert.True(at >= 0, "never shown: " + text);
            return printed.Substring(at);
        }
    }
}
