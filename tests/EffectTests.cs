/*
 * Exercises the boom effect, the fish and the small scene helpers by building objects with Add and
 * Child, setting their public fields, advancing frames with Host.Run and asserting on positions,
 * component flags and colours. The frame counts read as sixty frames per second: the fish lunges
 * every two seconds over 120 frames, and a 0.5 to 0.8 second delay lands between frame 25 and
 * frame 50. Inside each test the order of steps matters, because every Host.Run advances all
 * objects built so far.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The boom effect, the fish and the scene helpers.</summary>
public class EffectTests : GameTest
{
    /// <summary>
    /// Casting the difference to Vector2 drops z, so only the x-y distance counts: (3,4,9) against
    /// the origin gives 5.
    /// </summary>
    static float Distance(Vector3 a, Vector3 b) { return ((Vector2)(a - b)).magnitude; }

    [Fact]
    public void TheBoomSpreadsItsCirclesBarsAndBlocksThenGoes()
    {
        // One sits 2 units from the origin, and after one frame the static OneLength is expected
        // to read that 2.
        var size = Add<SizeHelper>("size");
        size.One = new GameObject("one").transform;
        size.One.position = new Vector3(2, 0, 0);
        // Child with false makes the parent inactive, so the templates under it stay idle and only
        // the copies the boom makes run.
        var prefabs = Child("prefabs", null, false).transform;
        var bar = Add<Effect.BoomShrink>("bar", prefabs);
        bar.gameObject.AddComponent<RectTransform>();
        // The bar carries its own Mover, which matters later when Movers are counted.
        bar.gameObject.AddComponent<Mover>().During = 1;
        var block = Add<Mover>("block", prefabs);
        block.During = 1;
        block.gameObject.AddComponent<RectTransform>();
        var boom = Add<Effect.Boom>("boom", prefabs);
        boom.Cicles = new[] { Child("circle", boom.transform).transform };
        boom.boomShrinkPrefab = bar;
        // Three bars and three blocks; BarLengthRange (10,10) removes the randomness from bar
        // length.
        boom.ShrinkBarCount = boom.BlockCount = 3;
        boom.BarLengthRange = new Vector2(10, 10);
        boom.BlockPrefab = block.gameObject;
        boom.BlockPosRange = new Vector2(0, 20);
        boom.DestroyTime = 3;
        var creator = Add<BoomCreate>("creator");
        creator.boom = boom.gameObject;
        // The single named point "left" at (-1,0,0) is where Create("left") is expected to place
        // the instance, under the creator.
        creator.strs = new[] { new BoomCreate.Str { name = "left", pos = new GameObject("left").transform } };
        creator.strs[0].pos.position = new Vector3(-1, 0, 0);
        // One frame lets SizeHelper settle OneLength before anything is measured.
        Host.Run(1);
        Assert.Equal(2, SizeHelper.OneLength);

        creator.Create("left");
        var ins = creator.transform.GetChild(0);
        Assert.Equal("(-1.00, 0.00, 0.00)", ins.position.ToString());
        // After 3 frames the instance's first child, the circle, is expected 2 units from the
        // centre.
        Host.Run(3);
        Assert.Equal(2, Distance(ins.GetChild(0).position, ins.position), 3);
        var bars = ins.GetComponentsInChildren<Effect.BoomShrink>();
        Assert.Equal(3, bars.Length);
        // Each bar also has a Mover, so subtracting the three bars' Movers leaves the three
        // blocks.
        Assert.Equal(3, ins.GetComponentsInChildren<Mover>().Length - 3);
        // Bars start 80 to 90 units out after 3 frames and reach 140 by frame 65, while their
        // width shrinks from 10 to 7.
        Assert.InRange(Distance(bars[0].transform.position, ins.position), 80, 90);
        Host.Run(62);
        Assert.Equal(140, Distance(bars[0].transform.position, ins.position), 3);
        Assert.Equal(7, bars[0].GetComponent<RectTransform>().sizeDelta.x);
        // The first three Movers are taken to be the bars'; the remaining blocks stay within 40
        // units of the centre.
        Assert.All(ins.GetComponentsInChildren<Mover>().Skip(3), m => Assert.InRange(Distance(m.transform.position, ins.position), 0, 40));
        // By frame 105 every bar has removed itself.
        Host.Run(40);
        Assert.Empty(ins.GetComponentsInChildren<Effect.BoomShrink>());
        // DestroyTime 3 is 180 frames, and 195 have run by now, so the whole instance is gone from
        // the creator.
        Host.Run(90);
        Assert.Equal(0, creator.transform.childCount);
    }

    /// <summary>
    /// Fish needs a Rigidbody2D and a PointEffector2D on its object; attack is the only value the
    /// tests vary.
    /// </summary>
    static Fish NewFish(int attack)
    {
        var fish = Add<Fish>("fish");
        fish.gameObject.AddComponent<Rigidbody2D>();
        fish.gameObject.AddComponent<PointEffector2D>();
        fish.attack = attack;
        return fish;
    }

    [Fact]
    public void TheFishLungesAtTheNoodlesTailEveryTwoSeconds()
    {
        var noodle = Add<Noodle>("Noodle");
        var tail = Child("Tail", noodle.transform).transform;
        // With attack 0 the fish's effector stays off; placed at x=3, it has the tail, at the
        // origin, to its left.
        var fish = NewFish(0);
        fish.transform.position = new Vector3(3, 0, 0);
        // Twenty fish with attack 100 are expected to mostly, but not all, switch on their
        // effector, which is why the check allows 15 to 20.
        var hungry = Enumerable.Range(0, 20).Select(i => NewFish(100)).ToList();
        Host.Run(2);
        // The tail lies straight left of the fish, so it turns to face 180 degrees.
        Assert.Equal(180, fish.transform.rotation.eulerAngles.z, 3);
        Assert.False(fish.GetComponent<PointEffector2D>().enabled);
        Assert.InRange(hungry.Count(f => f.GetComponent<PointEffector2D>().enabled), 15, 20);
        Host.Run(60);
        // After one second the fish has closed from x=3 to 0.5 to 0.6, stopping short of the tail,
        // and every hungry effector is off again.
        Assert.InRange(fish.transform.position.x, 0.5f, 0.6f);
        Assert.DoesNotContain(hungry, f => f.GetComponent<PointEffector2D>().enabled);

        // Moving the tail straight up, then waiting two seconds, shows the fish chases the tail's
        // new place and again stops 0.5 to 0.6 short.
        tail.position = new Vector3(0, 3, 0);
        Host.Run(120);
        Assert.InRange(Distance(fish.transform.position, tail.position), 0.5f, 0.6f);
    }

    [Fact]
    public void DelayedHelpersDestroyAndActivateInTime()
    {
        var gone = new GameObject("gone");
        var shown = Child("shown", null, false);
        var random = new GameObject("random");
        // Left at its default handleType, this HandleDelay destroys its targets; the timeline
        // below puts its delay between frame 50 and frame 62.
        var destroy = Add<HandleDelay>("destroy");
        destroy.targets = new[] { gone };
        var activate = Add<HandleDelay>("activate");
        activate.handleType = HandleDelay.HandleType.Active;
        activate.targets = new[] { shown };
        // The random delay of 0.5 to 0.8 seconds is 30 to 48 frames, so nothing happens by frame
        // 25 and everything has happened by frame 50.
        activate.DelayWithRandom = true;
        activate.DalayRamdom = new Vector2(0.5f, 0.8f);
        var randomDestroy = Add<RandomDestroy>("randomDestroy");
        randomDestroy.delayRandom = new Vector2(0.5f, 0.8f);
        randomDestroy.targets = new Object[] { random };
        Host.Run(25);
        // A destroyed Unity object converts to false, which is how the checks test whether gone
        // and random still exist.
        Assert.True(gone && random && !shown.activeSelf);
        Host.Run(25);
        Assert.True(gone && !random && shown.activeSelf);
        Host.Run(12);
        Assert.False(gone);
    }

    [Fact]
    public void RandomHelpersPickColoursTargetsOffsetsAndSpeeds()
    {
        var images = new[] { Add<Image>("a"), Add<Image>("b") };
        // Image a keeps alpha 0.25 after the pick while b keeps 1, so RandomColor replaces only
        // the rgb part.
        images[0].color = new Color(1, 1, 1, 0.25f);
        // Built inactive so targets and colours are in place before it is enabled; enabling
        // applies the colour at once, without a frame.
        var colour = Child("colour", null, false).AddComponent<RandomColor>();
        colour.targets = images;
        colour.colors = new[] { new Color(0, 1, 0) };
        colour.gameObject.SetActive(true);
        Assert.Equal(new[] { "RGBA(0.000, 1.000, 0.000, 0.250)", "RGBA(0.000, 1.000, 0.000, 1.000)" }, images.Select(i => i.color.ToString()));

        // After one frame exactly one of the three masks is expected to be enabled.
        var group = Add<GroupSelect>("group");
        group.targets = new Behaviour[] { Add<Mask>("x"), Add<Mask>("y"), Add<Mask>("z") };
        var body = Add<Rigidbody2D>("body");
        // LimitPlayer is expected to cut an x velocity of 10 down to 7 within one frame.
        body.velocity = new Vector2(10, 0);
        body.gameObject.AddComponent<LimitPlayer>();
        // The player is also built inactive so its fields are set before it starts; starting
        // disables the listed controls and the child body's simulation.
        var player = Child("player", null, false);
        var random = player.AddComponent<RandomPlayer>();
        var child = Add<Rigidbody2D>("child", player.transform);
        random.controlsUntilTimein = new Behaviour[] { Add<Mask>("control") };
        random.one = new GameObject("one").transform;
        random.one.position = new Vector3(2, 0, 0);
        random.PosRandomOffset = new Vector2(1, 1);
        // A TimeEnableRandom of 1 second means that by frame 62 the controls and the child body
        // are back on.
        random.TimeEnableRandom = 1;
        player.SetActive(true);
        Assert.False(random.controlsUntilTimein[0].enabled);
        Host.Run(1);
        Assert.Single(group.targets, t => t.enabled);
        Assert.Equal(7, body.velocity.x, 3);
        Assert.False(child.simulated);
        Assert.InRange(player.transform.position.x, -2, 2);
        Host.Run(61);
        Assert.True(child.simulated && random.controlsUntilTimein[0].enabled);
    }

    [Fact]
    public void InputLinesClicksAndColoursReachTheirTargets()
    {
        var body = Add<Rigidbody2D>("body");
        // After 60 frames with both axes held, x has moved 2 (speedH 2 times axis 1) and y has
        // moved -1.
        body.gameObject.AddComponent<PlayerTest>().speedH = 2;
        Input.axes["Horizontal"] = 1;
        Input.axes["Vertical"] = -1;
        var noodle = Add<Noodle>("Noodle");
        // The Noodle's LineRenderer takes one position per point and picks up a moved point on the
        // next frame.
        noodle.points = new[] { new GameObject("p0").transform, new GameObject("p1").transform };
        noodle.points[1].position = new Vector3(1, 2, 0);
        Host.Run(60);
        Assert.Equal(2, body.position.x, 3);
        Assert.Equal(-1, body.position.y, 3);
        var line = noodle.GetComponent<LineRenderer>();
        Assert.Equal(2, line.positionCount);
        Assert.Equal("(1.00, 2.00, 0.00)", line.GetPosition(1).ToString());
        noodle.points[1].position = new Vector3(3, 3, 0);
        Host.Run(1);
        Assert.Equal("(3.00, 3.00, 0.00)", line.GetPosition(1).ToString());

        var icon = Add<SkinIcon>("icon");
        int clicks = 0;
        icon.OnClick.AddListener(() => clicks++);
        // A pointer click on the icon raises its OnClick event once.
        icon.OnPointerClick(new UnityEngine.EventSystems.PointerEventData());
        Assert.Equal(1, clicks);

        var images = Add<ImageHelpFunc>("images");
        images.images = new[] { Add<Image>("a"), Add<Image>("b") };
        images.SetColor(Color.red);
        // SetColorA changes only the alpha, so both images end red at 0.5.
        images.SetColorA(0.5f);
        Assert.All(images.images, i => Assert.Equal("RGBA(1.000, 0.000, 0.000, 0.500)", i.color.ToString()));
    }
}
