// Stand-in for the game's .NET script hook: a plain world that keeps the peds, the one player,
// the cars and the blips that exist. It has no terrain, physics or traffic of its own.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GTA
{
    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float DistanceTo(Vector3 other)
        {
            float dx = X - other.X, dy = Y - other.Y, dz = Z - other.Z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    /// <summary>A ped, car or blip of the world.</summary>
    public abstract class WorldObject
    {
        public Vector3 Position { get; set; }
        public bool Exists { get; private set; } = true;
        /// <summary>True once the script has handed the thing back to the game.</summary>
        public bool Released { get; private set; }

        public void NoLongerNeeded()
        {
            Released = true;
        }

        public void Delete()
        {
            Exists = false;
        }
    }

    public class Vehicle : WorldObject
    {
        public string Model { get; private set; }
        public float Health { get; set; } = 1000;
        public bool EngineRunning { get; set; }
        public float Heading { get; set; }

        public Vehicle(string model, Vector3 position)
        {
            Model = model;
            Position = position;
        }
    }

    public enum BlipIcon { Building_GarageGreen }

    public class Blip : WorldObject
    {
        public BlipIcon Icon { get; set; }
        public string Name { get; set; }
        public int Display { get; set; }

        public static Blip AddBlip(Vector3 position)
        {
            var blip = new Blip { Position = position };
            World.Blips.Add(blip);
            return blip;
        }
    }

    public static class World
    {
        static readonly List<Ped> peds = new List<Ped>();
        static readonly List<Vehicle> vehicles = new List<Vehicle>();
        public static readonly List<Blip> Blips = new List<Blip>();
        public static Player Player { get; private set; }

        static World()
        {
            Reset();
        }

        /// <summary>Starts a fresh world that holds only the player, on foot.</summary>
        public static void Reset()
        {
            peds.Clear();
            vehicles.Clear();
            Blips.Clear();
            Player = new Player();
            peds.Add(Player.Character);
            Game.DisplayText("");
            Script.HeldKeys.Clear();
        }

        public static Ped[] GetPeds(Vector3 center, float radius)
        {
            return Within(peds, center, radius);
        }

        public static Vehicle[] GetVehicles(Vector3 center, float radius)
        {
            return Within(vehicles, center, radius);
        }

        static T[] Within<T>(List<T> things, Vector3 center, float radius) where T : WorldObject
        {
            return things.Where(t => t.Exists && t.Position.DistanceTo(center) <= radius).ToArray();
        }

        public static Vehicle CreateVehicle(string model, Vector3 position)
        {
            var car = new Vehicle(model, position);
            vehicles.Add(car);
            return car;
        }

        public static Ped CreatePed(string model, Vector3 position)
        {
            var ped = new Ped { Position = position };
            peds.Add(ped);
            return ped;
        }

        /// <summary>There is no terrain, so the point itself is the ground.</summary>
        public static Vector3 GetGroundPosition(Vector3 position)
        {
            return position;
        }
    }
}
