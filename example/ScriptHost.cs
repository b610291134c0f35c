// Plays the host's part: it builds the stand-in world, loads CarDealerShip as the game's script
// host does, and plays the game from commands typed one a line, printing a status line after each.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GTA;

/// <summary>
/// Plays one CarDealerShip session from typed commands. Main builds the world and loads the script.
/// Run applies each command to the shared static World, the player and Script.HeldKeys. Main then
/// prints a status line, or the usage text if Run returned false.
/// </summary>
static class ScriptHost
{
    const string Usage = "usage: tick [N] | goto X Y Z | enter MODEL | press E|F|G | money N | wanted N | health N";
    /// <summary>
    /// The lot count in the status line counts cars within 30 of this point, the same radius the
    /// tests use for the lot.
    /// </summary>
    static readonly Vector3 Showroom = new Vector3(-1622, 813, 29);

    static void Main()
    {
        // Resetting first leaves only the player in the world, so the admiral and the pedestrian
        // placed next sit on the showroom when the script loads; the load test expects both to be
        // removed by then.
        World.Reset();
        Ped player = World.Player.Character;
        player.Position = new Vector3(-1615, 800, 29);
        World.CreateVehicle("admiral", Showroom);
        World.CreatePed("pedestrian", new Vector3(-1620, 810, 29));

        // Constructing the script is the load, which adds its blip, so the blips are listed
        // straight after.
        var script = new CarDealerShip();
        foreach (Blip b in World.Blips)
            Console.WriteLine("blip: " + b.Name + ", " + b.Icon + ", display " + b.Display);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines are skipped quietly; a rejected command prints the usage and no status
            // line.
            if (w.Length == 0) continue;
            if (!Run(script, w, player))
            {
                Console.WriteLine(Usage);
                continue;
            }
            Vehicle car = player.CurrentVehicle;
            Console.WriteLine("money=" + World.Player.Money + " wanted=" + World.Player.WantedLevel
                + " car=" + (car == null ? "none" : car.Model)
                + " engine=" + (car == null ? "-" : car.EngineRunning ? "on" : "off")
                + " released=" + (car == null ? "-" : car.Released ? "yes" : "no")
                + " lot=" + World.GetVehicles(Showroom, 30).Length
                + " text=\"" + Game.Text + "\"");
        }
    }

    /// <summary>
    /// Returns false for an unknown command or bad arguments, and true once the command has been
    /// applied.
    /// </summary>
    static bool Run(CarDealerShip script, string[] w, Ped player)
    {
        int n;
        switch (w[0])
        {
            case "tick":
                n = 1;
                // A bare "tick" runs one tick and "tick 0" runs none; a negative or non-numeric
                // count is rejected.
                if (w.Length > 1 && (!int.TryParse(w[1], out n) || n < 0)) return false;
                for (int i = 0; i < n; i++)
                {
                    script.RaiseTick();
                    // Keys are cleared after every tick, so after "press E" a "tick 3" holds E
                    // only during the first of the three ticks.
                    Script.HeldKeys.Clear();
                }
                return true;
            case "goto":
                float x = 0, y = 0, z = 0;
                // Invariant culture means "1.5" parses the same on any locale setting.
                if (w.Length != 4 || !Parse(w[1], out x) || !Parse(w[2], out y) || !Parse(w[3], out z)) return false;
                player.Position = new Vector3(x, y, z);
                // The seated player's car is moved as well, so the car and its driver stay at the
                // same point.
                if (player.CurrentVehicle != null) player.CurrentVehicle.Position = player.Position;
                return true;
            case "enter":
                if (w.Length != 2) return false;
                // Picks the nearest existing car of that model anywhere, ignoring case, so "enter
                // COMET" seats the player in the closest comet.
                Vehicle car = World.GetVehicles(player.Position, float.MaxValue)
                    .Where(v => string.Equals(v.Model, w[1], StringComparison.OrdinalIgnoreCase))
                    .OrderBy(v => v.Position.DistanceTo(player.Position)).FirstOrDefault();
                if (car == null) return false;
                player.WarpIntoVehicle(car);
                return true;
            case "press":
                // Only the three keys the script's prompt names are accepted: E to buy, F to leave
                // and G to steal.
                if (w.Length != 2 || !new[] { "E", "F", "G" }.Contains(w[1].ToUpperInvariant())) return false;
                Script.HeldKeys.Add((Keys)Enum.Parse(typeof(Keys), w[1].ToUpperInvariant()));
                return true;
        }
        // Every command left takes exactly one integer argument.
        if (w.Length != 2 || !int.TryParse(w[1], out n)) return false;
        switch (w[0])
        {
            case "money": World.Player.Money = n; return true;
            case "wanted": World.Player.WantedLevel = n; return true;
            case "health":
                // The value sets the car's health, so the command is rejected while the player is
                // on foot.
                if (player.CurrentVehicle == null) return false;
                player.CurrentVehicle.Health = n;
                return true;
        }
        return false;
    }

    static bool Parse(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
