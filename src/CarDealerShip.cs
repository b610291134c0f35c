/*
 * Runs a car dealership lot in the game world: it clears the area around one fixed centre point,
 * puts a map blip there and spawns rows of cars of six models, each model kept in its own list.
 * Two tick handlers share that state every 10 ms. Isincar_Tick watches whether the player sits in
 * a listed car and offers buy, leave or steal by key press, moving bought cars into boughtlist and
 * dropping sold or stolen cars from their model list. Spawn_Tick clears the lot when the player
 * goes far from the blip and calls spawnalldacars again on return, with the stocked flag keeping
 * those two steps in turn.
 */
using GTA;
using GTA.Native;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// The script host builds this object once, runs the constructor, and then raises Tick on the
/// interval the constructor sets.
/// </summary>
public class CarDealerShip : GTA.Script
{ 
    
    /// <summary>
    /// Each model list holds the cars spawned for sale. Entries are never cleared between restocks,
    /// so deleted cars stay in these lists, and each loop that reads them checks Exists before
    /// touching a car.
    /// </summary>
    List<Vehicle> bansheelist =  new List<GTA.Vehicle>();
    List<Vehicle> cometlist = new List<GTA.Vehicle>();
    List<Vehicle> infernuslist = new List<GTA.Vehicle>();
    List<Vehicle> supergtlist = new List<GTA.Vehicle>();
    List<Vehicle> turismolist = new List<GTA.Vehicle>();
    List<Vehicle> coquettelist = new List<GTA.Vehicle>();
    /// <summary>
    /// Cars the player has paid for. Spawn_Tick skips these when it deletes vehicles near the lot,
    /// and no code removes entries from this list, so a bought car stays protected for the whole
    /// session.
    /// </summary>
    List<Vehicle> boughtlist = new List<GTA.Vehicle>();
    /// <summary>
    /// Filled only by spawnalldacars from its guard position arrays. Isincar_Tick walks it each
    /// tick to set each guard's stance toward the player.
    /// </summary>
    List<Ped> guardlist = new List<GTA.Ped>();
    /// <summary>
    /// Holds the showroom blip added in the constructor. Spawn_Tick measures the player's distance
    /// against each blip in this list to decide when to clear and when to restock.
    /// </summary>
    List<GTA.Blip> bliplist = new List<GTA.Blip>();
    static Random r = new Random();
    /// <summary>
    /// True while the lot holds spawned cars. It starts true because the constructor stocks the lot
    /// before any tick runs; Spawn_Tick sets it false on each clear and true on each restock.
    /// </summary>
    Boolean stocked = true;
    public CarDealerShip()
    {  
        // Remove All Cars
        Function.Call("CLEAR_AREA", -1622.00f, 813.00f, 29.00f, 250.0f, true);

        //Blip
        var blip = GTA.Blip.AddBlip(new Vector3(-1622.00f, 813.00f, 29.00f));
        // Set blip to the building icon
        blip.Icon = BlipIcon.Building_GarageGreen;
        // Set the display name
        blip.Name = "Northside Autos";
        // Set the display to Display Map and Main Map
        blip.Display = 2;

        // The blip is stored so that Spawn_Tick can use its position as the centre for both
        // distance thresholds.
        bliplist.Add(blip);

        // Every ped within 40 of the lot centre except the player is released and then deleted,
        // which empties the showroom of people before any car is placed.
        GTA.Ped[] peds = World.GetPeds(new Vector3(-1622.00f, 813.00f, 29), 40.0f);
        
        foreach(Ped p in peds)
        {
            if (p != Player.Character)
            {
                p.NoLongerNeeded();
                p.Delete();
            }
        }

        //Vehicle
        {
            // Vehicles within 30 of the centre are only marked no longer needed here, not deleted,
            // so the game may remove them later; the car the player currently drives is left
            // alone.
            GTA.Vehicle[] cars = GTA.World.GetVehicles(new Vector3(-1622.00f, 813.00f, 29.00f), 30.0f);

            foreach (Vehicle v in cars)
            {
                if (v != Player.Character.CurrentVehicle)
                {
                    v.NoLongerNeeded();
                }
            }
        }

        // This runs inside the constructor, so the first stocking happens at load time with
        // stocked already true.
        spawnalldacars();

        // Interval is in milliseconds, so both handlers attached below run roughly every 10 ms.
        this.Interval = 10;

        // Handlers fire in the order they were attached, so on each tick the in-car purchase
        // checks run before the clear and restock checks.
        Tick += Isincar_Tick;
        Tick += Spawn_Tick;
    }

    /// <summary>
    /// Repeats the constructor's CLEAR_AREA call over a 250 radius around the lot centre.
    /// </summary>
    void Test()
    {
        Function.Call("CLEAR_AREA", -1622.00f, 813.00f, 29.00f, 250.0f, true);
    }

    //Spawning
    private void Spawn_Tick(object sender, EventArgs e)
    {
        // Walks the blip list from the end; with the single blip this is one pass per tick, and
        // the Exists check skips a blip the game no longer has.
        for (int i = (this.bliplist.Count - 1); i > -1; i--)
        {
            if (Exists(bliplist[i]))
            {
                // Clearing happens at 300 or more from the showroom blip and restocking only
                // under 200, so between 200 and 300 nothing changes and the lot cannot
                // flicker between the two states.
                if (Player.Character.Position.DistanceTo(this.bliplist[i].Position) >= 300)
                {
                    // stocked makes the clearing run once per trip away rather than on every tick.
                    if (stocked)
                    {
                        // Same ped sweep as the constructor: every ped within 40 of the centre
                        // except the player is released and deleted.
                        Ped[] peds = World.GetPeds(new Vector3(-1622.00f, 813.00f, 29), 40.0f);

                        foreach (Ped p in peds)
                        {
                            if (p != Player.Character)
                            {
                                p.NoLongerNeeded();
                                p.Delete();
                            }
                        }

                        {
                            // Unlike the constructor, the vehicles found here are deleted
                            // outright, which removes all unsold stock; their entries stay in the
                            // model lists and fail Exists from then on, so Isincar_Tick ignores
                            // them.
                            GTA.Vehicle[] cars = GTA.World.GetVehicles(new Vector3(-1622.00f, 813.00f, 29.00f), 30.0f);

                            foreach (Vehicle v in cars)
                            {
                                // The car the player is sitting in and every bought car are kept,
                                // so a bought car parked within 30 of the lot survives the clear.
                                if (v != Player.Character.CurrentVehicle && !boughtlist.Contains(v))
                                {
                                    v.NoLongerNeeded();
                                    v.Delete();
                                }
                            }
                        }
                        // Set only after the sweep, so the next tick at 300 or more skips the
                        // sweep and the restock branch below becomes able to run.
                        stocked = false;
                    }
                }
                else
                {
                    // Restocks only after a clear (stocked false), so cars are never spawned twice
                    // over an existing lot.
                    if (Player.Character.Position.DistanceTo(this.bliplist[i].Position) < 200f && stocked == false)
                    {
                        // Appends a fresh set to every model list without emptying it; for
                        // example, with no sales in between, a banshee list of 10 entries becomes
                        // 20, of which the first 10 no longer exist.
                        spawnalldacars();
                        stocked = true;
                    }
                }
            }
        }

    }

    //Interactions
    private void Isincar_Tick(object sender, EventArgs e)
    {
        // Read before any branch runs, so the branches taken while wanted can write the level back
        // to what it was at the start of this tick.
        int wanted = Player.WantedLevel;
        Ped player = Player.Character;

        //Banshee
        for (int i = (this.bansheelist.Count - 1); i > -1; i--)
        {
            // Each model loop runs from the last index down, so a RemoveAt on the current index
            // only shifts entries that were already visited in this pass.
            if (Exists(bansheelist[i]))
            {
                // A car with health 0 or less is not offered; it is released to the game instead.
                if (bansheelist[i].Health > 0)
                {
                    if (player.isInVehicle(bansheelist[i]))
                    {

                        // With no wanted level the car is held for sale: its engine is switched
                        // off on every tick the player sits in it, so it cannot be driven off
                        // until one of the keys is used.
                        if (Player.WantedLevel < 1)
                        {
                            bansheelist[i].EngineRunning = false;
                            Game.DisplayText("Press E to buy car, Press F to Leave, Press G to Steal, Cost: $80000");
                            // isKeyPressed reads the key state at this tick, so the three key
                            // checks are independent and more than one can act in the same tick.
                            if (isKeyPressed(Keys.E))
                            {
                                // The price test is inclusive: with $90000 the purchase goes
                                // through and leaves $10000, while with $79999 only the refusal
                                // text is shown and nothing else changes.
                                if (Player.Money >= 80000)
                                {
                                    Game.DisplayText("");
                                    this.Player.CanControlCharacter = true;
                                    Player.Money = Player.Money - 80000;
                                    bansheelist[i].EngineRunning = true;
                                    // The car is handed back to the game's population control yet
                                    // recorded in boughtlist, which is what shields it from the
                                    // lot sweep in Spawn_Tick.
                                    bansheelist[i].NoLongerNeeded();
                                    Player.Character.CurrentVehicle.NoLongerNeeded();
                                    boughtlist.Add(bansheelist[i]);
                                    // RemoveCarFromList drops the entry only when its index range
                                    // test passes; once dropped, this loop no longer sees the car
                                    // on later ticks.
                                    RemoveCarFromList(ref bansheelist, i);
                                }
                                else
                                {
                                    GTA.Game.DisplayText("Not enough money, Don't waste out time bum");
                                }
                            }
                            // Leaving asks the player's ped to exit and then pauses this script
                            // for 3000 ms before control is set again, giving the exit time to
                            // complete before the next isInVehicle check.
                            if (isKeyPressed(Keys.F))
                            {
                                this.Player.CanControlCharacter = true;
                                player.Task.LeaveVehicle();
                                GTA.Game.DisplayText("");
                                bansheelist[i].EngineRunning = false;
                                this.Wait(3000);
                                this.Player.CanControlCharacter = true;
                            }
                            // Stealing keeps a reference to the car before its entry is dropped,
                            // so the engine can still be started after the 3000 ms pause; the
                            // wanted level is then set to 2.
                            if (isKeyPressed(Keys.G))
                            {
                                this.Player.CanControlCharacter = true;
                                Vehicle stolen = bansheelist[i];
                                RemoveCarFromList(ref bansheelist, i);
                                GTA.Game.DisplayText("");
                                this.Wait(3000);
                                stolen.EngineRunning = true;
                                this.Player.WantedLevel = 2;
                            }
                        }
                        else
                        {
                            // While wanted the car is not offered: the engine is started, the
                            // entry dropped, and the wanted level written back to the value read
                            // at the start of the tick.
                            bansheelist[i].EngineRunning = true;
                            RemoveCarFromList(ref bansheelist, i);
                            this.Player.WantedLevel = wanted;

                        }

                    }
                }
                else
                {
                    // A destroyed car is released to the game but its entry stays in the list, so
                    // this branch is reached again on later ticks while it exists.
                    bansheelist[i].NoLongerNeeded();
                }
            }
        }

        //Comet

        for (int i = (this.cometlist.Count - 1); i > -1; i--)
        {
            if (Exists(cometlist[i]))
            {
                if (cometlist[i].Health > 0)
                {
                    if (player.isInVehicle(cometlist[i]))
                    {
                        // Here the engine is switched off before the wanted check, so in the
                        // wanted branch below it is turned off and back on within the same tick.
                        cometlist[i].EngineRunning = false;
                        if (Player.WantedLevel < 1)
                        {
                            Game.DisplayText("Press E to buy car, Press F to Leave, Press G to Steal, Cost: $60000");
                            if (isKeyPressed(Keys.E))
                            {
                                // $60000 exactly is enough, since the test is >=, and leaves $0.
                                if (Player.Money >= 60000)
                                {
                                    Game.DisplayText("");
                                    this.Player.CanControlCharacter = true;
                                    Player.Money = Player.Money - 60000;
                                    cometlist[i].EngineRunning = true;
                                    // Unlike the banshee branch, the car is not released before it
                                    // joins boughtlist; RemoveCarFromListcom releases it only when
                                    // it actually removes the entry.
                                    boughtlist.Add(cometlist[i]);
                                    RemoveCarFromListcom(ref cometlist, i);
                                }
                                else
                                {
                                    GTA.Game.DisplayText("Not enough money, Don't waste out time bum");
                                }
                            }
                            if (isKeyPressed(Keys.F))
                            {
                                this.Player.CanControlCharacter = true;
                                player.Task.LeaveVehicle();
                                GTA.Game.DisplayText("");
                                cometlist[i].EngineRunning = false;
                                this.Wait(3000);
                                this.Player.CanControlCharacter = true;
                            }
                            // Stealing here starts the engine and drops the entry before the
                            // pause, so no separate reference to the car is needed.
                            if (isKeyPressed(Keys.G))
                            {
                                this.Player.CanControlCharacter = true;
                                GTA.Game.DisplayText("");
                                cometlist[i].EngineRunning = true;
                                RemoveCarFromListcom(ref cometlist, i);
                                this.Wait(3000);
                                this.Player.WantedLevel = 2;
                            }
                        }
                        else
                        {
                            // Same wanted handling as the banshee loop: engine on, entry dropped,
                            // wanted level put back.
                            cometlist[i].EngineRunning = true;
                            RemoveCarFromListcom(ref cometlist, i);
                            this.Player.WantedLevel = wanted;
                        }

                    }
                }
                else
                {
                    cometlist[i].NoLongerNeeded();
                }
            }
        }

        //Infernus

        for (int i = (this.infernuslist.Count - 1); i > -1; i--)
        {
            if (Exists(infernuslist[i]))
            {
                if (infernuslist[i].Health > 0)
                {
                    if (player.isInVehicle(infernuslist[i]))
                    {
                        // The engine is switched off before the wanted check, as in the comet
                        // loop.
                        infernuslist[i].EngineRunning = false;
                        if (Player.WantedLevel < 1)
                        {
                            Game.DisplayText("Press E to buy car, Press F to Leave, Press G to Steal, Cost: $100000");
                            if (isKeyPressed(Keys.E))
                            {
                                // $100000 price; for example $150000 leaves $50000 after the
                                // purchase.
                                if (Player.Money >= 100000)
                                {
                                    Game.DisplayText("");
                                    this.Player.CanControlCharacter = true;
                                    Player.Money = Player.Money - 100000;
                                    infernuslist[i].EngineRunning = true;
                                    boughtlist.Add(infernuslist[i]);
                                    RemoveCarFromListinf(ref infernuslist, i);
                                    // Runs after the entry is dropped and acts on the car the
                                    // player sits in, which is this same infernus, so the car is
                                    // released even when the list entry stays.
                                    Player.Character.CurrentVehicle.NoLongerNeeded();
                                }
                                else
                                {
                                    GTA.Game.DisplayText("Not enough money, Don't waste out time bum");
                                }
                            }
                            // This leave branch does not set CanControlCharacter before the exit,
                            // only after the 3000 ms pause.
                            if (isKeyPressed(Keys.F))
                            {
                                player.Task.LeaveVehicle();
                                GTA.Game.DisplayText("");
                                infernuslist[i].EngineRunning = false;
                                this.Wait(3000);
                                this.Player.CanControlCharacter = true;
                            }
                            if (isKeyPressed(Keys.G))
                            {

                                GTA.Game.DisplayText("");
                                this.Player.CanControlCharacter = true;
                                infernuslist[i].EngineRunning = true;
                                RemoveCarFromListinf(ref infernuslist, i);
                                // The stolen infernus is released to the game while the player
                                // still sits in it, before the pause and the wanted level of 2.
                                Player.Character.CurrentVehicle.NoLongerNeeded();
                                this.Wait(3000);
                                this.Player.WantedLevel = 2;
                                

                            }
                        }
                        else if (Player.WantedLevel >= 1)
                        {
                            this.Player.CanControlCharacter = true;
                            GTA.Game.DisplayText("");
                            infernuslist[i].EngineRunning = true;
                            Player.Character.CurrentVehicle.NoLongerNeeded();
                            infernuslist[i].NoLongerNeeded();
                            RemoveCarFromListinf(ref infernuslist, i);
                            // Unlike the other models, this wanted branch also pauses 3000 ms
                            // before restoring the wanted level read at the start of the tick.
                            this.Wait(3000);
                            this.Player.WantedLevel = wanted;

                        }

                    }
                }
                else
                {

                    infernuslist[i].NoLongerNeeded();
                }
            }
        }

        //SuperGT

        for (int i = (this.supergtlist.Count - 1); i > -1; i--)
        {
            if (Exists(supergtlist[i]))
            {
                if (supergtlist[i].Health > 0)
                {
                    if (player.isInVehicle(supergtlist[i]))
                    {
                        // The engine is switched off before the wanted check, as in the comet and
                        // infernus loops.
                        supergtlist[i].EngineRunning = false;
                        if (Player.WantedLevel < 1)
                        {

                            Game.DisplayText("Press E to buy car, Press F to Leave, Press G to Steal, Cost: $110000");
                            if (isKeyPressed(Keys.E))
                            {
                                // $110000 price, the same as the turismo; $109999 shows the
                                // refusal text.
                                if (Player.Money >= 110000)
                                {
                                    Game.DisplayText("");
                                    this.Player.CanControlCharacter = true;
                                    Player.Money = Player.Money - 110000;
                                    supergtlist[i].EngineRunning = true;
                                    Player.Character.CurrentVehicle.NoLongerNeeded();
                                    boughtlist.Add(supergtlist[i]);
                                    RemoveCarFromListgt(ref supergtlist, i);
                                }
                                else
                                {
                                    GTA.Game.DisplayText("Not enough money, Don't waste out time bum");
                                }
                            }
                            if (isKeyPressed(Keys.F))
                            {
                                this.Player.CanControlCharacter = true;
                                player.Task.LeaveVehicle();
                                GTA.Game.DisplayText("");
                                supergtlist[i].EngineRunning = false;
                                this.Wait(3000);
                                this.Player.CanControlCharacter = true;
                            }
                            if (isKeyPressed(Keys.G))
                            {
                                this.Player.CanControlCharacter = true;
                                GTA.Game.DisplayText("");
                                supergtlist[i].EngineRunning = true;
                                RemoveCarFromListgt(ref supergtlist, i);
                                this.Wait(3000);
                                this.Player.WantedLevel = 2;
                                
                            }
                        }
                        else
                        {

                            // The car is kept in a local so its engine can still be started after
                            // RemoveCarFromListgt may have removed the entry.
                            Vehicle car = supergtlist[i];
                            RemoveCarFromListgt(ref supergtlist, i);
                            this.Player.WantedLevel = wanted;
                            car.EngineRunning = true;
                        }

                    }
                }
                else
                {

                    supergtlist[i].NoLongerNeeded();
                }
            }
        }

        //Turismo

        for (int i = (this.turismolist.Count - 1); i > -1; i--)
        {
            if (Exists(turismolist[i]))
            {
                if (turismolist[i].Health > 0)
                {
                    if (player.isInVehicle(turismolist[i]))
                    {
                        // Turismo loop follows the same steps as the SuperGT loop, with its own
                        // list and removal helper.
                        turismolist[i].EngineRunning = false;
                        if (Player.WantedLevel < 1)
                        {

                            Game.DisplayText("Press E to buy car, Press F to Leave, Press G to Steal, Cost: $110000");
                            if (isKeyPressed(Keys.E))
                            {
                                // $110000 price; for example $200000 leaves $90000.
                                if (Player.Money >= 110000)
                                {
                                    Game.DisplayText("");
                                    this.Player.CanControlCharacter = true;
                                    Player.Money = Player.Money - 110000;
                                    turismolist[i].EngineRunning = true;
                                    Player.Character.CurrentVehicle.NoLongerNeeded();
                                    boughtlist.Add(turismolist[i]);
                                    RemoveCarFromListtur(ref turismolist, i);
                                }
                                else
                                {
                                    GTA.Game.DisplayText("Not enough money, Don't waste out time bum");
                                }
                            }
                            if (isKeyPressed(Keys.F))
                            {
                                this.Player.CanControlCharacter = true;
                                player.Task.LeaveVehicle();
                                GTA.Game.DisplayText("");
                                turismolist[i].EngineRunning = false;
                                this.Wait(3000);
                                this.Player.CanControlCharacter = true;
                            }
                            if (isKeyPressed(Keys.G))
                            {
                                this.Player.CanControlCharacter = true;
                                GTA.Game.DisplayText("");
                                turismolist[i].EngineRunning = true;
                                RemoveCarFromListtur(ref turismolist, i);
                                this.Wait(3000);
                                this.Player.WantedLevel = 2;

                            }
                        }
                        else
                        {
                            // The car is kept in a local so its engine can still be started after
                            // the entry may have been removed.
                            Vehicle car = turismolist[i];
                            RemoveCarFromListtur(ref turismolist, i);
                            this.Player.WantedLevel = wanted;
                            car.EngineRunning = true;
                        }

                    }
                }
                else
                {

                    turismolist[i].NoLongerNeeded();
                }
            }
        }

        //Coquette

        for (int i = (this.coquettelist.Count - 1); i > -1; i--)
        {
            if (Exists(coquettelist[i]))
            {
                if (coquettelist[i].Health > 0)
                {
                    if (player.isInVehicle(coquettelist[i]))
                    {
                        // Coquette loop follows the same steps as the SuperGT loop, with its own
                        // list and removal helper.
                        coquettelist[i].EngineRunning = false;
                        if (Player.WantedLevel < 1)
                        {

                            Game.DisplayText("Press E to buy car, Press F to Leave, Press G to Steal, Cost: $41000");
                            if (isKeyPressed(Keys.E))
                            {
                                // $41000 is the lowest price on the lot; $50000 leaves $9000 after
                                // the purchase.
                                if (Player.Money >= 41000)
                                {
                                    Game.DisplayText("");
                                    this.Player.CanControlCharacter = true;
                                    Player.Money = Player.Money - 41000;
                                    coquettelist[i].EngineRunning = true;
                                    Player.Character.CurrentVehicle.NoLongerNeeded();
                                    boughtlist.Add(coquettelist[i]);
                                    RemoveCarFromListcoq(ref coquettelist, i);
                                }
                                else
                                {
                                    GTA.Game.DisplayText("Not enough money, Don't waste out time bum");
                                }
                            }
                            if (isKeyPressed(Keys.F))
                            {
                                this.Player.CanControlCharacter = true;
                                player.Task.LeaveVehicle();
                                GTA.Game.DisplayText("");
                                coquettelist[i].EngineRunning = false;
                                this.Wait(3000);
                                this.Player.CanControlCharacter = true;
                            }
                            if (isKeyPressed(Keys.G))
                            {
                                this.Player.CanControlCharacter = true;
                                GTA.Game.DisplayText("");
                                coquettelist[i].EngineRunning = true;
                                RemoveCarFromListcoq(ref coquettelist, i);
                                this.Wait(3000);
                                this.Player.WantedLevel = 2;

                            }
                        }
                        else
                        {
                            // The car is kept in a local so its engine can still be started after
                            // the entry may have been removed.
                            Vehicle car = coquettelist[i];
                            RemoveCarFromListcoq(ref coquettelist, i);
                            this.Player.WantedLevel = wanted;
                            car.EngineRunning = true;
                        }

                    }
                }
                else
                {

                    coquettelist[i].NoLongerNeeded();
                }
            }
        }
        {
            //Guards
            for (int i = (guardlist.Count - 1); i > -1; i--)
            {
                // For each existing guard, every existing banshee is checked; each banshee with
                // health at or below 498 sends one more FightAgainst order at the player, so two
                // damaged banshees give two orders in the same tick.
                if (Exists(guardlist[i]))
                {
                    for (int j = (bansheelist.Count - 1); j > -1; j--)
                    {
                        if (Exists(bansheelist[j]))
                        {
                            if (guardlist[i].Health > 0)
                            {
                                if (bansheelist[j].Health <= 498)
                                {
                                    guardlist[i].Task.FightAgainst(player);
                                }
                            }
                            else
                            {
                                // A dead guard is released, once for each existing banshee reached
                                // by the inner loop.
                                guardlist[i].NoLongerNeeded();
                            }

                        }

                    }
                }
                // A wanted level of 1 or more makes the guard hate the player; otherwise the
                // player standing inside the box given by the two corner points turns the guard
                // back to liking them, and outside it the stance is left as it was.
                if (Player.WantedLevel >= 1)
                {
                    guardlist[i].ChangeRelationship(RelationshipGroup.Player, Relationship.Hate);
                }
                else if (player.isInArea(new Vector3(-1625.00f, 820.00f, 0.0f), new Vector3(-1600.00f, 800.00f, 40.0f), true))
                {
                    guardlist[i].ChangeRelationship(RelationshipGroup.Player, Relationship.Like);
                }
            }
        }
    }

    /// <summary>
    /// Removes one entry from the given model list and releases its car to the game. The range test
    /// accepts only indices 1 to Count-1, so index 0, a negative or too large index, or a null list
    /// leaves everything as it was; with 10 entries, index 9 is removed and index 0 is not. The
    /// parameter shadows the field of the same name.
    /// </summary>
    void RemoveCarFromList(ref List<Vehicle> bansheelist, int index)
    {
        if (bansheelist != null && index > 0 && index < bansheelist.Count)
        {
            if (Exists(bansheelist[index]))
            {
                bansheelist[index].NoLongerNeeded();
            }
            bansheelist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Same rule as RemoveCarFromList, applied to the comet list: only indices 1 to Count-1 are
    /// removed.
    /// </summary>
    void RemoveCarFromListcom(ref List<Vehicle> cometlist, int index)
    {
        if (cometlist != null && index > 0 && index < cometlist.Count)
        {
            if (Exists(cometlist[index]))
            {
                cometlist[index].NoLongerNeeded();
            }
            cometlist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Same rule as RemoveCarFromList, applied to the infernus list.
    /// </summary>
    void RemoveCarFromListinf(ref List<Vehicle> infernuslist, int index)
    {
        if (infernuslist != null && index > 0 && index < infernuslist.Count)
        {
            if (Exists(infernuslist[index]))
            {
                infernuslist[index].NoLongerNeeded();
            }
            infernuslist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Same rule as RemoveCarFromList, applied to the SuperGT list.
    /// </summary>
    void RemoveCarFromListgt(ref List<Vehicle> supergtlist, int index)
    {
        if (supergtlist != null && index > 0 && index < supergtlist.Count)
        {
            if (Exists(supergtlist[index]))
            {
                supergtlist[index].NoLongerNeeded();
            }
            supergtlist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Same rule as RemoveCarFromList, applied to the turismo list.
    /// </summary>
    void RemoveCarFromListtur(ref List<Vehicle> turismolist, int index)
    {
        if (turismolist != null && index > 0 && index < turismolist.Count)
        {
            if (Exists(turismolist[index]))
            {
                turismolist[index].NoLongerNeeded();
            }
            turismolist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Same rule as RemoveCarFromList, applied to the coquette list.
    /// </summary>
    void RemoveCarFromListcoq(ref List<Vehicle> coquettelist, int index)
    {
        if (coquettelist != null && index > 0 && index < coquettelist.Count)
        {
            if (Exists(coquettelist[index]))
            {
                coquettelist[index].NoLongerNeeded();
            }
            coquettelist.RemoveAt(index);
        }
    }

    /// <summary>
    /// Stocks the lot: clears people near the centre, then for each listed point creates a car at
    /// ground level, retrying until it exists, sets its heading and appends it to its model list.
    /// Guards are made the same way from their arrays and then equipped. Every car position array
    /// begins with the same far point, and the cars made there are deleted at the end while their
    /// list entries remain.
    /// </summary>
    void spawnalldacars()
    {
        {

            // Same ped sweep as the constructor, run again before each stocking.
            GTA.Ped[] peds = World.GetPeds(new Vector3(-1622.00f, 813.00f, 29), 40.0f);

            foreach (Ped p in peds)
            {
                if (p != Player.Character)
                {
                    p.NoLongerNeeded();
                    p.Delete();
                }
            }

            {
                // As in the constructor, nearby vehicles are only marked no longer needed, not
                // deleted, so they may still stand when the new cars appear.
                GTA.Vehicle[] cars = GTA.World.GetVehicles(new Vector3(-1622.00f, 813.00f, 29.00f), 30.0f);

                foreach (Vehicle v in cars)
                {
                if (v != Player.Character.CurrentVehicle)
                {
                    v.NoLongerNeeded();
                }
                }

                // Three points: the shared far point and two lot spaces, so two banshees end up on
                // the lot facing heading 90.
                Vector3[] position = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1610.184f, 803.75f, 29.5577f), new Vector3(-1610.184f, 800.55f, 29.5577f) };
                for (int i = 0; (i < position.Length); i++)
                {
                    // Wait(1) yields to the game before each spawn, and the inner loop keeps
                    // calling CreateVehicle until Exists reports a vehicle, so a failed spawn is
                    // retried instead of leaving a gap.
                    Wait(1);
                    // GetGroundPosition places the car at ground height under the listed point
                    // rather than at the listed z value.
                    Vehicle car = World.CreateVehicle("banshee", GTA.World.GetGroundPosition(position[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("banshee", GTA.World.GetGroundPosition(position[i]));
                    }
                    car.Heading = 90.0f;
                    bansheelist.Add(car);
                }
                // Seven points, six on the lot at heading 270, so each stocking adds 10 banshee
                // entries counting both far-point cars, at indices 0 and 3 of a fresh list.
                Vector3[] position1 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1619.75f, 819.8f, 29.5577f), new Vector3(-1619.75f, 816.6f, 29.5577f), new Vector3(-1619.75f, 813.4f, 29.5577f), new Vector3(-1619.75f, 807.0f, 29.5577f), new Vector3(-1619.75f, 810.2f, 29.5577f), new Vector3(-1619.75f, 803.8f, 29.5577f) };
                for (int i = 0; (i < position1.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("banshee", GTA.World.GetGroundPosition(position1[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("banshee", GTA.World.GetGroundPosition(position1[i]));
                    }
                    car.Heading = 270f;
                    bansheelist.Add(car);
                }

                // Nine points, eight comets on the lot facing heading 90, plus one far-point car.
                Vector3[] position2 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1610.184f, 828.00f, 29.5577f), new Vector3(-1610.184f, 825.00f, 29.5577f), new Vector3(-1610.184f, 822.00f, 29.5577f),
                    new Vector3(-1610.184f, 819.0f, 29.5577f), new Vector3(-1610.184f, 816.00f, 29.5577f), new Vector3(-1610.184f, 813.00f, 29.5577f), new Vector3(-1610.184f, 810.00f, 29.5577f), new Vector3(-1610.184f, 807.0f, 29.5577f) };
                for (int i = 0; (i < position2.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("comet", GTA.World.GetGroundPosition(position2[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("comet", GTA.World.GetGroundPosition(position2[i]));
                    }
                    car.Heading = 90.0f;
                    cometlist.Add(car);
                }

                // Six points, five infernus cars at heading 180; with the next array's two points,
                // each stocking adds 8 infernus entries.
                Vector3[] position3 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1628.6912f, 830.00f, 29.5566f), new Vector3(-1625.6912f, 830.00f, 29.5566f), new Vector3(-1622.6912f, 830.00f, 29.5566f),
                    new Vector3(-1619.6912f, 830.0f, 29.5566f), new Vector3(-1616.6912f, 830.00f, 29.5566f) };
                for (int i = 0; (i < position3.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("infernus", GTA.World.GetGroundPosition(position3[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("infernus", GTA.World.GetGroundPosition(position3[i]));
                    }
                    car.Heading = 180.0f;
                    infernuslist.Add(car);
                }

                // The far point plus one more infernus facing heading 270.
                Vector3[] position4 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1634.00f, 822.00f, 29.5545f)  };
                for (int i = 0; (i < position4.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("infernus", GTA.World.GetGroundPosition(position4[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("infernus", GTA.World.GetGroundPosition(position4[i]));
                    }
                    car.Heading = 270.0f;
                    infernuslist.Add(car);
                }

                // Seven points, six SuperGTs at heading 0; with the next array's three points,
                // each stocking adds 10 SuperGT entries.
                Vector3[] position5 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1626.00f, 794.00f, 29.557f), new Vector3(-1623.00f, 794.00f, 29.557f), new Vector3(-1620.00f, 794.00f, 29.557f),
                    new Vector3(-1617.00f, 794.0f, 29.557f), new Vector3(-1614.00f, 794.00f, 29.557f), new Vector3(-1611.00f, 794.00f, 29.557f)  };
                for (int i = 0; (i < position5.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("supergt", GTA.World.GetGroundPosition(position5[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("supergt", GTA.World.GetGroundPosition(position5[i]));
                    }
                    car.Heading = 0f;
                    supergtlist.Add(car);
                }

                // The far point plus two more SuperGTs facing heading 90.
                Vector3[] position6 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1600.00f, 793.00f, 29.5599f), new Vector3(-1600.00f, 796.00f, 29.5599f) };
                for (int i = 0; (i < position6.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("supergt", GTA.World.GetGroundPosition(position6[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("supergt", GTA.World.GetGroundPosition(position6[i]));
                    }
                    car.Heading = 90.0f;
                    supergtlist.Add(car);                 
                }

                // Seven points, six turismos at heading 270; the last two stand further out at x
                // -1638.
                Vector3[] position7 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1636.00f, 819.20f, 29.5545f),
                    new Vector3(-1636.00f, 816.00f, 29.5545f), new Vector3(-1636.00f, 812.80f, 29.5545f), new Vector3(-1636.00f, 809.60f, 29.5545f), new Vector3(-1638.00f, 806.40f, 29.5545f), new Vector3(-1638.00f, 803.20f, 29.5545f) };
                for (int i = 0; (i < position7.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("turismo", GTA.World.GetGroundPosition(position7[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("turismo", GTA.World.GetGroundPosition(position7[i]));
                    }
                    car.Heading = 270.0f;
                    turismolist.Add(car);
                }

                // Seven points, six coquettes on the lot facing heading 90.
                Vector3[] position8 = { new Vector3(-9008.6912f, 9030.00f, 29.5566f), new Vector3(-1625.25f, 819.00f, 29.5572f),
                    new Vector3(-1625.25f, 816.00f, 29.5572f), new Vector3(-1625.25f, 813.00f, 29.5572f), new Vector3(-1625.25f, 810.00f, 29.5572f), new Vector3(-1625.25f, 807.00f, 29.5572f), new Vector3(-1625.25f, 804.00f, 29.5572f) };
                for (int i = 0; (i < position8.Length); i++)
                {
                    Wait(1);
                    Vehicle car = World.CreateVehicle("Coquette", GTA.World.GetGroundPosition(position8[i]));
                    while (!Exists(car))
                    {
                        Wait(1);
                        car = World.CreateVehicle("Coquette", GTA.World.GetGroundPosition(position8[i]));
                    }
                    car.Heading = 90.0f;
                    coquettelist.Add(car);
                }
                {
                // Peds
                // Security Guard
                Vector3[] position9 = {  };
                // One guard per listed point, made with the same wait and retry loop as the cars
                // and added to guardlist.
                for (int i = 0; (i < position9.Length); i++)
                {
                    Wait(1);
                    Ped guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position9[i]));
                    while (!Exists(guard))
                    {
                        Wait(1);
                        guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position9[i]));
                    }
                    guard.Heading = 180.0f;
                    guardlist.Add(guard);
                }

                // Security Guard
                Vector3[] position10 = {  };
                // Same guard loop with heading 225.
                for (int i = 0; (i < position10.Length); i++)
                {
                    Wait(1);
                    Ped guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position10[i]));
                    while (!Exists(guard))
                    {
                        Wait(1);
                        guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position10[i]));
                    }
                    guard.Heading = 225.0f;
                    guardlist.Add(guard);
                }

                // Security Guard
                Vector3[] position11 = { };
                // Same guard loop with heading 135.
                for (int i = 0; (i < position11.Length); i++)
                {
                    Wait(1);
                    Ped guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position11[i]));
                    while (!Exists(guard))
                    {
                        Wait(1);
                        guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position11[i]));
                    }
                    guard.Heading = 135.0f;
                    guardlist.Add(guard);
                }

                // Security Guard
                Vector3[] position12 = {  };
                // Same guard loop with heading 0.
                for (int i = 0; (i < position12.Length); i++)
                {
                    Wait(1);
                    Ped guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position12[i]));
                    while (!Exists(guard))
                    {
                        Wait(1);
                        guard = World.CreatePed("M_M_SECURITYMAN", GTA.World.GetGroundPosition(position12[i]));
                    }
                    guard.Heading = 0f;
                    guardlist.Add(guard);
                }

                // Setup runs over the whole guardlist, so guards from earlier stockings that still
                // exist are set up again. Each joins the Cop relationship group with 300 health,
                // 100 armor, accuracy 75 and an MP5 holding 30000 rounds, liking the player until
                // Isincar_Tick sees a wanted level.
                for (int i = (guardlist.Count - 1); i > -1; i--)
                {
                    { 
                        if (Exists(guardlist[i]))
                        {
                            guardlist[i].Accuracy = 75;
                            guardlist[i].Armor = 100;
                            guardlist[i].ChangeRelationship(RelationshipGroup.Player, Relationship.Like);
                            guardlist[i].RelationshipGroup = RelationshipGroup.Cop;
                            guardlist[i].Invincible = false;
                            guardlist[i].MaxHealth = 300;
                            guardlist[i].Health = 300;
                            guardlist[i].Voice = "M_M_SECURITYMAN";
                            guardlist[i].Weapons.MP5.Ammo = 30000;
                            guardlist[i].WillUseCarsInCombat = false;
                            guardlist[i].BlockPermanentEvents = false;
                            guardlist[i].RandomizeOutfit();
                            guardlist[i].Skin.SetPropIndex(PedProp.Helmet, 0);
                            guardlist[i].Skin.SetPropIndex(PedProp.Glasses, 0);
                        }

                    }
                }
               
        }
                // Deletes the far-point cars: every vehicle within 20 of that point except the
                // player's current one. Their entries stay in the model lists and fail Exists in
                // the tick handlers, so, for example, a fresh banshee list of 10 keeps 8 live
                // cars.
                GTA.Vehicle[] farPointCars = GTA.World.GetVehicles(new Vector3(-9008.6912f, 9030.00f, 29.5566f), 20.0f);

                foreach (Vehicle v in farPointCars)
                {
                if (v != Player.Character.CurrentVehicle)
                {
                    v.NoLongerNeeded();
                    v.Delete();
                    }
                }
              }
        }
    }
}
