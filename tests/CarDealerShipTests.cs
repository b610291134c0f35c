/*
 * Drives CarDealerShip through the stub world. The constructor resets the world, puts the player
 * on foot near the showroom and loads the script. The tests then seat the player in lot cars and
 * hold a key for single ticks. World and Script.HeldKeys are static, which is why the assembly
 * attribute turns off parallel runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GTA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CarDealerShipTests
{
    static readonly Vector3 Showroom = new Vector3(-1622, 813, 29);
    /// <summary>
    /// Each model's asking price as the prompt shows it. Keys must match the model names exactly,
    /// because SitIn compares them with ==.
    /// </summary>
    static readonly Dictionary<string, int> Prices = new Dictionary<string, int>
    {
        { "banshee", 80000 }, { "comet", 60000 }, { "infernus", 100000 },
        { "supergt", 110000 }, { "turismo", 110000 }, { "Coquette", 41000 },
    };
    /// <summary>
    /// Each theory below runs once for each of the six models.
    /// </summary>
    public static IEnumerable<object[]> Models = Prices.Keys.Select(model => new object[] { model });
    readonly CarDealerShip script;
    readonly Ped player;

    /// <summary>
    /// xUnit runs this for every test, so each test starts with a fresh world and a newly loaded
    /// script.
    /// </summary>
    public CarDealerShipTests()
    {
        player = NewWorld();
        script = new CarDealerShip();
    }

    /// <summary>A fresh world with the player on foot beside the showroom, as the host starts it.</summary>
    static Ped NewWorld()
    {
        World.Reset();
        World.Player.Character.Position = new Vector3(-1615, 800, 29);
        return World.Player.Character;
    }

    static Vehicle[] Lot()
    {
        return World.GetVehicles(Showroom, 30);
    }

    /// <summary>
    /// A key is held for this one tick only, just as the host clears keys after each tick.
    /// </summary>
    void Tick(Keys? key = null)
    {
        if (key.HasValue) Script.HeldKeys.Add(key.Value);
        script.RaiseTick();
        Script.HeldKeys.Clear();
    }

    Vehicle SitIn(string model)
    {
        // First throws if the lot has no car of that model, so missing stock fails the test.
        Vehicle car = Lot().First(v => v.Model == model);
        player.WarpIntoVehicle(car);
        return car;
    }

    /// <summary>A car off the lot's list neither shows the prompt nor has its engine stopped.</summary>
    void AssertLeftTheLot(Vehicle car)
    {
        // Clearing the wanted level first means the empty text and the running engine cannot come
        // from the wanted-player case.
        World.Player.WantedLevel = 0;
        Tick();
        Assert.Equal("", Game.Text);
        Assert.True(car.EngineRunning);
    }

    static string Prompt(int price)
    {
        return "Press E to buy car, Press F to Leave, Press G to Steal, Cost: $" + price;
    }

    [Fact]
    public void LoadClearsTheAreaAddsTheBlipAndStocksTheLot()
    {
        // Reset again so the parked car and the walker are already on the showroom when this
        // second script loads. The player stands about 14.8 from the showroom and must survive the
        // load.
        Ped me = NewWorld();
        Vehicle parked = World.CreateVehicle("admiral", Showroom);
        Ped walker = World.CreatePed("pedestrian", Showroom);
        var loaded = new CarDealerShip();

        Blip blip = World.Blips.Single();
        Assert.Equal("Northside Autos", blip.Name);
        Assert.Equal(BlipIcon.Building_GarageGreen, blip.Icon);
        Assert.Equal(2, blip.Display);
        Assert.Equal(10, loaded.Interval);
        Assert.False(parked.Exists);
        Assert.False(walker.Exists);
        Assert.True(me.Exists);
        Assert.Empty(World.GetVehicles(new Vector3(-9008.6912f, 9030, 29.5566f), 20));
        string rows = string.Join(" ", Lot().GroupBy(v => v.Model).Select(g => g.Key + ":" + g.Count() + "@"
            + string.Join("/", g.Select(v => v.Heading).Distinct().OrderBy(h => h))));
        // That is 8+8+6+8+6+6 = 42 cars, each model listed with its count and its distinct
        // headings.
        Assert.Equal("banshee:8@90/270 comet:8@90 infernus:6@180/270 supergt:8@0/90 turismo:6@270 Coquette:6@90", rows);
    }

    [Fact]
    public void LotIsClearedAt300AndStockedAgainUnder200()
    {
        Ped walker = World.CreatePed("pedestrian", Showroom);
        // Here the player is exactly 300 from the showroom (813 - 513), which is enough to clear
        // the lot.
        player.Position = new Vector3(-1622, 513, 29);
        Tick();
        Assert.Empty(Lot());
        Assert.False(walker.Exists);
        Assert.True(player.Exists);

        // The clear runs once per trip: a car that turns up later stays.
        World.CreateVehicle("admiral", Showroom);
        Tick();
        // At 200 exactly (813 - 613) the lot is not restocked, so only the admiral that came later
        // remains.
        player.Position = new Vector3(-1622, 613, 29);
        Tick();
        Assert.Single(Lot());

        // At 199 the lot is stocked again: 42 new cars plus the admiral make 43, and a second tick
        // adds none.
        player.Position = new Vector3(-1622, 614, 29);
        Tick();
        Assert.Equal(43, Lot().Length);
        Tick();
        Assert.Equal(43, Lot().Length);

        // A car the player bought and left parked on the lot outlasts the next clear.
        Vehicle bought = SitIn("comet");
        // Money equal to the price is enough, and the player is on foot again before going back to
        // the 300 mark.
        World.Player.Money = 60000;
        Tick(Keys.E);
        player.Task.LeaveVehicle();
        player.Position = new Vector3(-1622, 513, 29);
        Tick();
        Assert.Equal(new[] { bought }, Lot());
    }

    [Theory]
    [MemberData(nameof(Models))]
    public void BuyingTakesThePriceOrRefusesTooLittleMoney(string model)
    {
        int price = Prices[model];
        Vehicle car = SitIn(model);
        // One dollar short is refused, and money, engine and release all stay unchanged.
        World.Player.Money = price - 1;
        Tick(Keys.E);
        Assert.Equal("Not enough money, Don't waste out time bum", Game.Text);
        Assert.Equal(price - 1, World.Player.Money);
        Assert.False(car.EngineRunning);
        Assert.False(car.Released);

        World.Player.Money = price;
        // A tick with no key replaces the refusal message with the prompt again.
        Tick();
        Assert.Equal(Prompt(price), Game.Text);
        Tick(Keys.E);
        Assert.Equal(0, World.Player.Money);
        Assert.Equal("", Game.Text);
        Assert.True(car.EngineRunning);
        Assert.True(car.Released);
        AssertLeftTheLot(car);
    }

    [Theory]
    [MemberData(nameof(Models))]
    public void LeavingKeepsTheCarOnTheLot(string model)
    {
        int price = Prices[model];
        Vehicle car = SitIn(model);
        // F puts the player out with the car left stopped on the lot, and getting back in shows
        // the same prompt.
        Tick(Keys.F);
        Assert.Null(player.CurrentVehicle);
        Assert.Equal("", Game.Text);
        Assert.False(car.EngineRunning);
        Assert.False(car.Released);

        player.WarpIntoVehicle(car);
        Tick();
        Assert.Equal(Prompt(price), Game.Text);
    }

    [Theory]
    [MemberData(nameof(Models))]
    public void StealingStartsTheCarAndMakesThePlayerWanted(string model)
    {
        Vehicle car = SitIn(model);
        Tick(Keys.G);
        // Stealing sets the wanted level to 2 from 0.
        Assert.Equal(2, World.Player.WantedLevel);
        Assert.Equal("", Game.Text);
        Assert.True(car.EngineRunning);
        Assert.True(car.Released);
        AssertLeftTheLot(car);
    }

    [Theory]
    [MemberData(nameof(Models))]
    public void AWantedPlayerTakesTheCar(string model)
    {
        // The player is already wanted at 3 before getting in; one tick with no key starts the car
        // and leaves the level at 3.
        World.Player.WantedLevel = 3;
        Vehicle car = SitIn(model);
        Tick();
        Assert.Equal(3, World.Player.WantedLevel);
        Assert.True(car.EngineRunning);
        AssertLeftTheLot(car);
    }

    [Theory]
    [MemberData(nameof(Models))]
    public void AWreckedCarIsReleasedAndOffersNothing(string model)
    {
        Vehicle car = SitIn(model);
        // A wrecked car with E held is only released: no text is shown and no wanted level is
        // added.
        car.Health = 0;
        Tick(Keys.E);
        Assert.True(car.Released);
        Assert.Equal("", Game.Text);
        Assert.Equal(0, World.Player.WantedLevel);
    }
}
