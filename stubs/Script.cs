// Stand-in for the game's .NET script hook: the script base class, the screen text and the
// native call. The host raises the ticks and holds the keys; nothing here runs on its own.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        /// <summary>The keys that the host holds down during the next tick.</summary>
        public static readonly HashSet<Keys> HeldKeys = new HashSet<Keys>();

        public event EventHandler Tick;
        public int Interval { get; set; }
        public Player Player { get { return World.Player; } }

        /// <summary>Called by the host once every Interval ms.</summary>
        public void RaiseTick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The stand-in has no game frames to wait for, so it returns at once.</summary>
        public void Wait(int ms)
        {
        }

        public bool isKeyPressed(Keys key)
        {
            return HeldKeys.Contains(key);
        }

        public static bool Exists(WorldObject thing)
        {
            return thing != null && thing.Exists;
        }
    }

    public static class Game
    {
        /// <summary>The text on screen.</summary>
        public static string Text { get; private set; } = "";

        public static void DisplayText(string text)
        {
            Text = text;
        }
    }
}

namespace GTA.Native
{
    public static class Function
    {
        public static void Call(string name, params object[] arguments)
        {
            if (name != "CLEAR_AREA")
                throw new NotSupportedException("The stand-in has no native " + name);
            var center = new Vector3(Convert.ToSingle(arguments[0]), Convert.ToSingle(arguments[1]), Convert.ToSingle(arguments[2]));
            float radius = Convert.ToSingle(arguments[3]);
            Ped player = World.Player.Character;
            foreach (Ped p in World.GetPeds(center, radius))
                if (p != player) p.Delete();
            foreach (Vehicle v in World.GetVehicles(center, radius))
                if (v != player.CurrentVehicle) v.Delete();
        }
    }
}
