// Stand-in for the game's .NET script hook: the player and the peds. Guard members that only
// the script's guard set-up writes are plain properties.
using System.Collections.Generic;

namespace GTA
{
    public enum RelationshipGroup { Player, Cop }
    public enum Relationship { Hate, Like }
    public enum PedProp { Helmet, Glasses }

    public class Player
    {
        public Ped Character { get; } = new Ped();
        public int Money { get; set; }
        public int WantedLevel { get; set; }
        public bool CanControlCharacter { get; set; } = true;
    }

    public class Ped : WorldObject
    {
        public Vehicle CurrentVehicle { get; private set; }
        public PedTasks Task { get; }
        public float Heading { get; set; }
        public int Health { get; set; } = 100;
        public int MaxHealth { get; set; } = 100;
        public int Accuracy { get; set; }
        public int Armor { get; set; }
        public bool Invincible { get; set; }
        public string Voice { get; set; }
        public bool WillUseCarsInCombat { get; set; }
        public bool BlockPermanentEvents { get; set; }
        public RelationshipGroup RelationshipGroup { get; set; }
        public readonly Dictionary<RelationshipGroup, Relationship> Relationships = new Dictionary<RelationshipGroup, Relationship>();
        public WeaponSet Weapons { get; } = new WeaponSet();
        public PedSkin Skin { get; } = new PedSkin();

        public Ped()
        {
            Task = new PedTasks(this);
        }

        /// <summary>Seats the ped in the car, as the game does when a player gets in.</summary>
        public void WarpIntoVehicle(Vehicle car)
        {
            CurrentVehicle = car;
            Position = car.Position;
        }

        public bool isInVehicle(Vehicle car)
        {
            return car != null && CurrentVehicle == car;
        }

        public bool isInArea(Vector3 corner1, Vector3 corner2, bool checkHeight)
        {
            return Between(Position.X, corner1.X, corner2.X) && Between(Position.Y, corner1.Y, corner2.Y)
                && (!checkHeight || Between(Position.Z, corner1.Z, corner2.Z));
        }

        static bool Between(float value, float a, float b)
        {
            return value >= System.Math.Min(a, b) && value <= System.Math.Max(a, b);
        }

        public void ChangeRelationship(RelationshipGroup group, Relationship relationship)
        {
            Relationships[group] = relationship;
        }

        /// <summary>
        /// Empty in this stub, so the ped keeps its look; in the game this call gives the ped a
        /// random outfit.
        /// </summary>
        public void RandomizeOutfit()
        {
        }

        public class PedTasks
        {
            readonly Ped ped;

            public PedTasks(Ped ped)
            {
                this.ped = ped;
            }

            public Ped FightTarget { get; private set; }

            /// <summary>
            /// Drops the ped out of the car at once here; in the game leaving is a task that the
            /// ped carries out over time.
            /// </summary>
            public void LeaveVehicle()
            {
                ped.CurrentVehicle = null;
            }

            /// <summary>
            /// Only records the target; no fight takes place in this stub.
            /// </summary>
            public void FightAgainst(Ped target)
            {
                FightTarget = target;
            }
        }
    }

    public class WeaponSet
    {
        public Weapon MP5 { get; } = new Weapon();
    }

    public class Weapon
    {
        public int Ammo { get; set; }
    }

    public class PedSkin
    {
        public readonly Dictionary<PedProp, int> Props = new Dictionary<PedProp, int>();

        public void SetPropIndex(PedProp prop, int index)
        {
            Props[prop] = index;
        }
    }
}
