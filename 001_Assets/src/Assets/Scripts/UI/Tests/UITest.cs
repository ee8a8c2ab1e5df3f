using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using NUnit.Framework;
using UnityEngine;
using Object = UnityEngine.Object;

// Base of the in-game UI fixtures: runs the [SetUp] and each [Test] method (void or IEnumerable of yield instructions)
// as coroutines, drives the UI as NGUI would, and waits for conditions. Failures are logged as errors.
public abstract class UITest : MonoBehaviour
{
    const float Timeout = 60f;
    int levelLoads;

    protected virtual void Awake()
    {
        // Kept across scene loads so the coroutines started from RunTests keep running through
        // LoadScene.
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        // This counter lets LoadScene tell a fresh load apart from the target scene already being
        // current.
        levelLoads++;
    }

    public IEnumerator RunTests()
    {
        // Sorting by metadata token runs the tests in declaration order, because GetMethods gives
        // no fixed order.
        var methods = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).OrderBy(m => m.MetadataToken).ToArray();
        // Only the first [SetUp] is used, and it runs again before every test.
        var setUp = methods.FirstOrDefault(m => m.IsDefined(typeof(SetUpAttribute), true));
        foreach (var test in methods.Where(m => m.IsDefined(typeof(TestAttribute), true)))
        {
            Debug.Log("UI test " + GetType().Name + "." + test.Name);
            if (setUp != null)
                yield return StartCoroutine(Run(setUp));
            yield return StartCoroutine(Run(test));
        }
    }

    IEnumerator Run(MethodInfo method)
    {
        object result = null;
        try
        {
            result = method.Invoke(this, null);
        }
        catch (TargetInvocationException e)
        {
            // Rethrows the test's own exception with its stack trace, not the reflection wrapper.
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        // A void test returns null and is done at this point. An IEnumerable test has its steps
        // run as a nested coroutine.
        var steps = result as IEnumerable;
        if (steps != null)
            yield return StartCoroutine(steps.GetEnumerator());
    }

    protected IEnumerator LoadScene(string scene)
    {
        int loads = levelLoads;
        UIScreenStaticManager.LoadScene(scene);
        // The load count must rise, or reloading the scene already shown would pass at once on the
        // name check alone.
        yield return StartCoroutine(WaitFor(new BoolCondition(() => levelLoads > loads && Application.loadedLevelName == scene && !Application.isLoadingLevel)));
        bool ready = false;
        Initializer.RunOnPrefabsLoaded(() => ready = true);
        // Waits up to Timeout for prefabs. Unlike WaitFor, it logs nothing when the time runs out.
        for (float start = Time.realtimeSinceStartup; !ready && Time.realtimeSinceStartup - start < Timeout; )
            yield return null;
    }

    protected IEnumerator WaitFor(Condition condition)
    {
        float start = Time.realtimeSinceStartup;
        while (!condition.Satisfied())
        {
            // On timeout the wait logs an error and ends, and the test carries on with its next
            // step.
            if (Time.realtimeSinceStartup - start > Timeout)
            {
                Debug.LogError("UI test " + GetType().Name + ": timed out waiting for " + condition);
                yield break;
            }
            yield return null;
        }
    }

    protected void Press(string name)
    {
        var go = GameObject.Find(name);
        Assert.NotNull(go, "Not found: " + name);
        Press(go);
    }

    protected void Press(Component component)
    {
        Assert.NotNull(component);
        Press(component.gameObject);
    }

    protected void Press(GameObject go)
    {
        Assert.NotNull(go);
        // Sends a tap as press down, release, then click. Objects without a handler are ignored.
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    protected void Click(string name)
    {
        var go = GameObject.Find(name);
        Assert.NotNull(go, "Not found: " + name);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    protected void SetInputValue(string name, string value)
    {
        var input = FindUIElementOrNull<UIInput>(name);
        if (input != null)
            input.text = value;
        // Without a UIInput, or when it has no label, the child "Label" is required and asserted.
        var label = input != null && input.label != null ? input.label : FindUIElement<UILabel>(name + "/Label");
        label.text = value;
    }

    protected string LabelText(string name)
    {
        return FindUIElement<UILabel>(name).text;
    }

    protected void AssertLabel(string name, string expected)
    {
        Assert.That(LabelText(name), Is.EqualTo(expected));
    }

    protected bool HasText(string text)
    {
        return FindObjectsOfType(typeof(UILabel)).Any(l => ((UILabel)l).text == text);
    }

    protected T FindUIElement<T>(string name) where T : Component
    {
        var element = FindUIElementOrNull<T>(name);
        Assert.NotNull(element, "Not found: " + name + " with " + typeof(T).Name);
        return element;
    }

    protected T FindUIElementOrNull<T>(string name) where T : Component
    {
        var go = GameObject.Find(name);
        return go != null ? go.GetComponent<T>() : null;
    }

    protected void HudTouchDown(string name)
    {
        var hud = FindUIElement<HudElement3D>(name);
        // HudTouchUp clears only fakeHold, so fakeTouch stays set.
        hud.fakeTouch = true;
        hud.fakeHold = true;
    }

    protected void HudTouchUp(string name)
    {
        FindUIElement<HudElement3D>(name).fakeHold = false;
    }

    public abstract class Condition
    {
        protected string what;

        public abstract bool Satisfied();

        public override string ToString()
        {
            // With no target set, only the type name is shown.
            return GetType().Name + (what != null ? " " + what : "");
        }
    }

    public class BoolCondition : Condition
    {
        readonly Func<bool> condition;
        public BoolCondition(Func<bool> condition) { this.condition = condition; }
        public override bool Satisfied() { return condition(); }
    }

    public class ScreenAppeared : Condition
    {
        public ScreenAppeared(string screen) { what = screen; }
        public override bool Satisfied() { return UIScreenStaticManager.IsScreenVisible(what); }
    }

    public class ScreenDisappeared : Condition
    {
        public ScreenDisappeared(string screen) { what = screen; }
        public override bool Satisfied() { return !UIScreenStaticManager.IsScreenVisible(what); }
    }

    public class SceneLoaded : Condition
    {
        public SceneLoaded(string scene) { what = scene; }
        public override bool Satisfied() { return Application.loadedLevelName == what && !Application.isLoadingLevel; }
    }

    public class ObjectAppeared<T> : Condition
    {
        public ObjectAppeared() { what = typeof(T).Name; }
        public override bool Satisfied() { return Object.FindObjectOfType(typeof(T)) != null; }
    }

    public class ObjectAtPathAppeared : Condition
    {
        public ObjectAtPathAppeared(string path) { what = path; }
        public override bool Satisfied() { return GameObject.Find(what) != null; }
    }

    public class UIElementAppeared<T> : Condition where T : Component
    {
        public UIElementAppeared(string name) { what = name; }
        public override bool Satisfied() { var go = GameObject.Find(what); return go != null && go.GetComponent<T>() != null; }
    }

    public class CheckBoxChecked : Condition
    {
        protected bool expected = true;
        public CheckBoxChecked(string name) { what = name; }
        public override bool Satisfied()
        {
            var go = GameObject.Find(what);
            if (go == null)
                return false;
            // An animated checkbox takes precedence when both components are present.
            var animated = go.GetComponent<UIAnimatedCheckbox>();
            if (animated != null)
                return animated.isChecked == expected;
            var checkbox = go.GetComponent<UICheckbox>();
            return checkbox != null && checkbox.isChecked == expected;
        }
    }

    public class CheckBoxUnChecked : CheckBoxChecked
    {
        /// <summary>
        /// This inherits the lookup and only flips the expected state.
        /// </summary>
        public CheckBoxUnChecked(string name) : base(name) { expected = false; }
    }
}
