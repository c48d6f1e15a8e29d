// Stand-in for XNA Framework 3.1: keyboard and gamepads, played from an input script on standard
// input. One line is one step, read only when the game needs the next frame:
//   wait N               N frames with nothing pressed
//   NAME[+NAME...] [N]   those inputs held for N frames (default 1), then one frame with nothing
// NAME is a Keys member, or P1. to P4. and a pad input (A, B, X, Y, Start, Back, LeftShoulder,
// RightShoulder, DPadUp/Down/Left/Right, LeftStickLeft/Right/Up/Down, LeftTrigger, RightTrigger).
// Blank lines and lines starting with # are skipped; an unknown input is reported on standard
// error and its line skipped. When the script ends, the game ends as if its window had closed.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Input
{
    public enum Keys { A, D, Down, Enter, Escape, Left, Right, Space, Up }

    public enum ButtonState { Released, Pressed }

    internal static class InputScript
    {
        static readonly string[] PadInputs =
        {
            "A", "B", "X", "Y", "Start", "Back", "LeftShoulder", "RightShoulder",
            "DPadUp", "DPadDown", "DPadLeft", "DPadRight",
            "LeftStickLeft", "LeftStickRight", "LeftStickUp", "LeftStickDown", "LeftTrigger", "RightTrigger"
        };

        static TextReader reader;
        static int lineNumber;
        static readonly Queue<HashSet<string>> frames = new Queue<HashSet<string>>();
        internal static HashSet<string> Held = new HashSet<string>();

        internal static void Begin(TextReader input)
        {
            reader = input;
            lineNumber = 0;
            frames.Clear();
            Held = new HashSet<string>();
        }

        /// <summary>Moves to the next frame's inputs; false when the script has ended.</summary>
        internal static bool NextFrame()
        {
            while (frames.Count == 0)
            {
                string line = reader.ReadLine();
                if (line == null)
                    return false;
                lineNumber++;
                Parse(line.Trim());
            }
            Held = frames.Dequeue();
            return true;
        }

        static void Parse(string line)
        {
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int count = 1;
            if (words.Length > 2 || (words.Length == 2 && (!int.TryParse(words[1], out count) || count < 0)))
            {
                Console.Error.WriteLine("input line " + lineNumber + ": cannot read \"" + line + "\"");
                return;
            }
            if (words[0] == "wait")
            {
                for (int i = 0; i < count; i++)
                    frames.Enqueue(new HashSet<string>());
                return;
            }
            HashSet<string> inputs = new HashSet<string>();
            foreach (string name in words[0].Split('+'))
            {
                if (!Known(name))
                {
                    Console.Error.WriteLine("input line " + lineNumber + ": unknown input \"" + name + "\"");
                    return;
                }
                inputs.Add(name);
            }
            for (int i = 0; i < count; i++)
                frames.Enqueue(inputs);
            frames.Enqueue(new HashSet<string>());
        }

        static bool Known(string name)
        {
            Keys key;
            if (name.Length > 3 && name[0] == 'P' && name[1] >= '1' && name[1] <= '4' && name[2] == '.')
                return Array.IndexOf(PadInputs, name.Substring(3)) >= 0;
            return Enum.TryParse(name, out key) && Enum.IsDefined(typeof(Keys), key) && !char.IsDigit(name[0]);
        }
    }

    public struct KeyboardState
    {
        readonly HashSet<string> held;

        internal KeyboardState(HashSet<string> held) { this.held = held; }

        public bool IsKeyDown(Keys key) { return held != null && held.Contains(key.ToString()); }
        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }
    }

    public static class Keyboard
    {
        public static KeyboardState GetState() { return new KeyboardState(InputScript.Held); }
    }

    public struct MouseState { }

    public struct GamePadButtons
    {
        public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder;
    }

    public struct GamePadDPad
    {
        public ButtonState Up, Down, Left, Right;
    }

    public struct GamePadThumbSticks
    {
        public Vector2 Left, Right;
    }

    public struct GamePadTriggers
    {
        public float Left, Right;
    }

    public struct GamePadState
    {
        public GamePadButtons Buttons;
        public GamePadDPad DPad;
        public GamePadThumbSticks ThumbSticks;
        public GamePadTriggers Triggers;
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            string p = "P" + ((int)playerIndex + 1) + ".";
            Func<string, ButtonState> b = name => InputScript.Held.Contains(p + name) ? ButtonState.Pressed : ButtonState.Released;
            Func<string, float> f = name => InputScript.Held.Contains(p + name) ? 1f : 0f;
            GamePadState state = new GamePadState();
            state.Buttons.A = b("A");
            state.Buttons.B = b("B");
            state.Buttons.X = b("X");
            state.Buttons.Y = b("Y");
            state.Buttons.Start = b("Start");
            state.Buttons.Back = b("Back");
            state.Buttons.LeftShoulder = b("LeftShoulder");
            state.Buttons.RightShoulder = b("RightShoulder");
            state.DPad.Up = b("DPadUp");
            state.DPad.Down = b("DPadDown");
            state.DPad.Left = b("DPadLeft");
            state.DPad.Right = b("DPadRight");
            state.ThumbSticks.Left = new Vector2(f("LeftStickRight") - f("LeftStickLeft"), f("LeftStickUp") - f("LeftStickDown"));
            state.Triggers.Left = f("LeftTrigger");
            state.Triggers.Right = f("RightTrigger");
            return state;
        }

        /// <summary>Kept for the caller; there is no motor.</summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) { return true; }
    }
}
