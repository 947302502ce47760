/*
 * Tests the step chains by building each one on a GameObject and checking what it does to its
 * targets and when it reaches its end. Chain puts the trigger, the steps under test and a closing
 * PeopleEvent on one object, all added while the object is inactive. The closing event's listener
 * writes the chain's name and unscaled time into ends, so ends records which chains ended, in what
 * order and at what time. Tests drive frames with Host.Run and read results back from the targets,
 * from ends and from the captured Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using People;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The step chains of src/People and the PeopleBase steps beside them.</summary>
public class StepTests : GameTest
{
    /// <summary>
    /// Each entry reads "name time" with the time to one decimal, e.g. "delay 1.0"; xUnit builds a
    /// new test object for each test, so the list starts empty in every test.
    /// </summary>
    readonly List<string> ends = new List<string>();

    /// <summary>A chain: the trigger, the given steps, then a step that notes the time it is reached.</summary>
    GameObject Chain<T>(string name, Action<GameObject> steps = null) where T : PeopleBase
    {
        var go = new GameObject(name);
        // Unity runs Awake of components added to an inactive object only once it becomes active,
        // so the trigger sees every step and the closing event in place.
        go.SetActive(false);
        go.AddComponent<T>();
        steps?.Invoke(go);
        // Added last, this step is reached only when every step before it passes on.
        go.AddComponent<PeopleEvent>().events.AddListener(() => ends.Add(name + " " + Time.unscaledTime.ToString("0.0")));
        go.SetActive(true);
        (go.GetComponent<T>() as People_T_Event)?.Launch();
        return go;
    }

    [Fact]
    public void TriggersStartTheirChains()
    {
        // The event chain is launched inside Chain and enable fires during its own SetActive, so
        // both end at build time; start waits for the first frame, which gives the expected order
        // event, enable, start.
        Chain<People_T_Event>("event");
        Chain<People_T_Start>("start");
        var enable = Chain<People_T_Enable>("enable");
        var contact = Chain<People_T_Physics2D>("contact").GetComponent<People_T_Physics2D>();
        // With triggerCountMax at 2 the test expects two contact entries, though three messages
        // match a tag.
        contact.TriggerEnter = contact.CollisionEnter = true;
        contact.TriggerTag = "Noodle";
        contact.CollisionTag = "Wan";
        contact.triggerCountMax = 2;
        Host.Run(1);
        // Toggling the object off and on fires the enable trigger a second time.
        enable.SetActive(false);
        enable.SetActive(true);
        var noodle = Add<Collider2D>("noodle");
        noodle.gameObject.tag = "Noodle";
        var wan = new GameObject("wan") { tag = "Wan" };
        // "other" carries no tag, so this trigger message must not reach the end.
        contact.gameObject.SendMessage("OnTriggerEnter2D", Add<Collider2D>("other"));
        // A collision with the Noodle-tagged object does not match CollisionTag "Wan" and is
        // expected to be ignored.
        contact.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = noodle.gameObject });
        contact.gameObject.SendMessage("OnTriggerEnter2D", noodle);
        contact.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = wan });
        contact.gameObject.SendMessage("OnTriggerEnter2D", noodle);
        Assert.Equal(new[] { "event 0.0", "enable 0.0", "start 0.0", "enable 0.0", "contact 0.0", "contact 0.0" }, ends);
    }

    [Fact]
    public void TheChainIsFixedAtAwakeAndStopsAtADisabledOrClosedStep()
    {
        // The step disabled at Awake is left out; the breaker disabled later ends the chain.
        var breaker = Chain<People_T_Event>("skip", go =>
        {
            // Disabled before activation, so it is already off when the chain is fixed at Awake.
            go.AddComponent<PeopleDebug>().enabled = false;
            go.AddComponent<PeopleBreaker>().passChance = 1;
        }).GetComponent<PeopleBreaker>();
        // With passChance 0 the breaker is expected to stop this launch, adding no entry.
        breaker.passChance = 0;
        breaker.GetComponent<People_T_Event>().Launch();
        breaker.passChance = 1;
        breaker.enabled = false;
        breaker.GetComponent<People_T_Event>().Launch();
        // The test expects a chain holding PeopleSelect never to reach its closing event.
        Chain<People_T_Event>("select", go => go.AddComponent<PeopleSelect>());
        Assert.Equal(new[] { "skip 0.0" }, ends);
    }

    [Fact]
    public void ImmediateStepsDoTheirWorkAndPassOn()
    {
        var animation = Add<Animation>("animation");
        var animator = Add<Animator>("animator");
        var body = Add<Rigidbody2D>("body");
        var shown = new List<GameObject> { Child("a", null, false), Child("b", null, false) };
        var picked = new List<GameObject> { Child("c", null, false), Child("d", null, false) };
        var behaviours = new List<Behaviour> { Add<Mask>("e"), Add<Mask>("f") };
        var prefab = Child("prefab", null, false);
        prefab.transform.localScale = new Vector3(3, 3, 3);
        var target = new GameObject("target").transform;
        target.position = new Vector3(5, 5, 5);
        // Every step here finishes during the launch in Chain, so the assertions below need no
        // frames.
        var chain = Chain<People_T_Event>("now", go =>
        {
            var a = go.AddComponent<PeopleAnimation>();
            a.animations = new[] { animation };
            a.opers = new[] { new PeopleAnimation.OperStr { oper = PeopleAnimation.Oper.PlayByName, PlayByName = "jump" } };
            var m = go.AddComponent<PeopleAnimator>();
            m.animators = new[] { animator };
            m.animatorParaTriggers = new[] { new PeopleAnimator.AnimatorParaTrigger { name = "hit" } };
            m.animatorParaBools = new[] { new PeopleAnimator.AnimatorParaBool { name = "run", value = true } };
            Set(go.AddComponent<PeopleDebug>(), "info", "step reached");
            var f = go.AddComponent<PeopleForce2D>();
            f.force = 2;
            f.targets = new List<Rigidbody2D> { body };
            f.setAngularVelocity = true;
            f.angularVelocity = 90;
            var g = go.AddComponent<PeopleGameObject>();
            g.enableState = true;
            g.targets = shown;
            var gs = go.AddComponent<PeopleGameObjectSelect>();
            gs.enableState = true;
            gs.targets = picked.ToList();
            var os = go.AddComponent<PeopleObjectSelect>();
            os.targets = behaviours.ToList();
            var i = go.AddComponent<PeopleInstantiate>();
            i.prefabs = new[] { prefab };
            // The prefab has scale 3, so the clone's scale of one shows localScaleToOne took
            // effect.
            i.active = i.setParent = i.setPos = i.localScaleToOne = true;
            i.parent = i.pos = target;
            var p = go.AddComponent<PeopleSetPos>();
            p.targetPos = target;
            p.z = false;
            // The expected (4, 5, 5) is the target (5, 5, 5) less the reference (1, 0, 7) in x and
            // y only; with z off, z stays 5 instead of 5 - 7.
            p.sourcePos_SelfIfNull = new GameObject("reference").transform;
            p.sourcePos_SelfIfNull.position = new Vector3(1, 0, 7);
            p.ro = true;
            p.roZ = 90;
            // Destroy placed before the closing event must still let the chain pass on, hence one
            // entry in ends.
            go.AddComponent<PeopleDestroy>();
        });
        Assert.True(animation.isPlaying);
        Assert.True(animator.GetBool("hit") && animator.GetBool("run"));
        Assert.Contains("step reached", Log.ToString());
        Assert.Equal("(0.00, 2.00)", body.velocity.ToString());
        Assert.Equal(90, body.angularVelocity);
        Assert.True(shown.All(o => o.activeSelf));
        Assert.Single(picked, o => o.activeSelf);
        Assert.Single(behaviours, b => !b.enabled);
        var clone = target.GetChild(0);
        Assert.True(clone.gameObject.activeSelf);
        Assert.Equal(Vector3.one.ToString(), clone.localScale.ToString());
        Assert.Equal("(4.00, 5.00, 5.00)", chain.transform.position.ToString());
        Assert.Equal(90, chain.transform.rotation.eulerAngles.z, 3);
        Assert.Single(ends);
        // Unity destroys objects at the end of the frame, so the chain object still exists until
        // this frame has run.
        Host.Run(1);
        // Unity's bool conversion is false for a destroyed object.
        Assert.False(chain);

        // As a prefab holds it: the parameter names come through the clone.
        var held = Add<PeopleAnimator>("held");
        held.animators = new[] { Add<Animator>("cloned") };
        held.animatorParaTriggers = new[] { new PeopleAnimator.AnimatorParaTrigger { name = "hit" } };
        // The Animator lies outside the cloned object, so the clone refers to the same Animator
        // and it can be read through the original's array.
        Object.Instantiate(held).Enter();
        Assert.True(held.animators[0].GetBool("hit"));
    }

    [Fact]
    public void TimedStepsTakeTheirTimeThenPassOn()
    {
        var camera = Add<Camera>("camera");
        // From red to blue, so the blue channel gives how far along a colour step is.
        var fade = new Gradient { colorKeys = new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(new Color(0, 0, 1), 1) } };
        var image = Add<Image>("image");
        var text = Add<Text>("text");
        var a = Child("a", null, false);
        var b = Child("b", null, false);
        var prefab = Child("prefab", Child("prefabs", null, false).transform);
        var parent = new GameObject("parent").transform;
        // With a range of (1, 0) the delay step is expected to end at 1.0.
        Chain<People_T_Event>("delay", go => go.AddComponent<PeopleDelay>().randomRange = new Vector2(1, 0));
        Chain<People_T_Event>("camera", go =>
        {
            var c = go.AddComponent<PeopleCamera>();
            c.target = camera;
            c.controlColor = true;
            c.processColor = fade;
        });
        Chain<People_T_Event>("image", go =>
        {
            var i = go.AddComponent<PeopleImageProcess>();
            i.target = image;
            i.controlFill = i.controlColor = i.loop = true;
            i.processColor = fade;
            // Two loops of 0.5 give the expected end at 1.0.
            i.loopCount = 2;
            i.During = 0.5f;
        });
        Chain<People_T_Event>("text", go =>
        {
            var t = go.AddComponent<PeopleText>();
            t.text = text;
            t.circles = 2;
            // Two circles of two texts at 0.25 each take 1.0 and leave "b" shown last.
            t.strs = new[] { new PeopleText.Str { delay = 0.25f, text = "a" }, new PeopleText.Str { delay = 0.25f, text = "b" } };
        });
        Chain<People_T_Event>("process", go =>
        {
            var p = go.AddComponent<PeopleGameObjectProcess>();
            p.targets = new List<GameObject> { a, b };
            p.enableState = true;
            p.randomOrder = false;
            // The first target is expected to be on at once and the second by the end of the
            // second.
            p.ProcessTime = 1;
        });
        Chain<People_T_Event>("creator", go =>
        {
            var c = go.AddComponent<PeopleCreater>();
            c.prefabs = prefab;
            c.count = 3;
            c.during = 1;
            c.p = parent;
        });
        Assert.True(a.activeSelf && !b.activeSelf);
        // These ranges sample the timed steps partway through; the creator has made one of its
        // three clones by now.
        Host.Run(15);
        Assert.InRange(image.fillAmount, 0.4f, 0.6f);
        Assert.InRange(image.color.b, 0.4f, 0.6f);
        Assert.InRange(camera.backgroundColor.b, 0.15f, 0.35f);
        Assert.Equal(1, parent.childCount);
        Host.Run(135);
        // Sorted, because the steps finish at the same time and their order between chains is not
        // fixed.
        Assert.Equal(new[] { "camera 1.0", "creator 1.5", "delay 1.0", "image 1.0", "process 1.0", "text 1.0" }, ends.OrderBy(e => e));
        // Once finished, the camera step is expected to leave the background at the default
        // colour.
        Assert.Equal(default(Color).ToString(), camera.backgroundColor.ToString());
        Assert.Equal("b", text.text);
        Assert.Equal("RGBA(1.000, 1.000, 1.000, 1.000)", image.color.ToString());
        Assert.True(b.activeSelf);
        Assert.Equal(3, parent.childCount);

        // Paused: a real-time step still ends.
        Time.timeScale = 0;
        Chain<People_T_Event>("paused", go => { var c = go.AddComponent<PeopleCamera>(); c.target = camera; c.realTime = true; });
        Host.Run(61);
        Assert.Equal("paused 3.5", ends.Last());
    }

    [Fact]
    public void TransformStepsMoveAndShuffleTheirTargets()
    {
        var a = new GameObject("a").transform;
        var b = new GameObject("b").transform;
        b.position = new Vector3(4, 0, 0);
        Chain<People_T_Event>("shuffle", go =>
        {
            var t = go.AddComponent<PeopleTransformProcess>();
            t.targets = new[] { a, b };
            t.StillTime = 1;
            t.RandomCount = 2;
        });
        var moved = new GameObject("moved").transform;
        Chain<People_T_Event>("move", go =>
        {
            var t = go.AddComponent<PeopleTransform>();
            t.transforms = new[] { moved };
            t.moveOffset = new Vector3(1, 0, 0);
            // The offset of 1 over 0.5 gives "move 0.5" and a final x of 1.
            t.during = 0.5f;
        });
        // With no duration the jump step ends at once, at 0.0.
        Chain<People_T_Event>("jump", go => go.AddComponent<PeopleTransform>().transforms = new[] { moved });
        Host.Run(70);
        Assert.Equal(new[] { "jump 0.0", "move 0.5", "shuffle 1.0" }, ends);
        Assert.Equal(1, moved.position.x);
        // The shuffle moves targets to each other's places, so the positions are sorted and only
        // the pair of spots is checked.
        var xs = new[] { a.position.x, b.position.x }.OrderBy(x => x).ToArray();
        // Each round stops the moves still running, a frame or two short of their end.
        Assert.Equal(0, xs[0], 0.5);
        Assert.Equal(4, xs[1], 0.5);
    }
}
