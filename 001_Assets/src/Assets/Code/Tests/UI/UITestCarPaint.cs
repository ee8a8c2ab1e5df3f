/*
 * These are UI tests for the car paint screens in the Customization scene. They press named
 * buttons, wait on screen and slider-animation conditions, and then compare three things: the
 * garage car's paint colour, the colour picker's HSB sliders, and the profile's saved
 * customization data. Init runs before each test, so offline mode is on and a CarGarage exists
 * before the first press. The helpers OpenCustomPaintAll, ResetToPreviousWhenCanelPressed and
 * ApplyFirstStockPaintVariant hold the shared press-then-wait sequences. SlidersAnimated is the
 * wait used after any action that moves the picker's slider thumbs.
 */
using System.Collections;
using NUnit.Framework;
using EVTELIX;
using UnityEngine;

using Is = NUnit.Framework.Is;
using Object = UnityEngine.Object;

public class UITestCarPaint : UITest
{
    /// <summary>
    /// Offline mode is enabled before the scene loads. Waiting for ObjectAppeared&lt;CarGarage&gt;
    /// and then asserting that FindObjectOfType found it means each test starts with a garage car
    /// in the scene.
    /// </summary>
    [SetUp]
    public IEnumerable Init()
    {
        DependencyInjector.Resolve<OfflineModeManager>().EnableOfflineMode();
        yield return StartCoroutine(LoadScene("Customization"));
        yield return StartCoroutine(WaitFor(new ObjectAppeared<CarGarage>()));

        Object car = Object.FindObjectOfType(typeof(CarGarage));

        Assert.That(car, Is.Not.Null);
    }

    [Test]
    public IEnumerable ColorPickerShowsStockCarPaintColor()
    {
        yield return StartCoroutine(OpenCustomPaintAll());
        // Opening custom paint on Detail-ALL is expected to leave the first material button
        // selected.
        Assert.True(GameObject.Find("MaterialSelector/Button-Material-1").GetComponent<ScreenPaintMaterialVariant>().selected);

        // The car's current paint, converted to HSB, gives the three values the hue, saturation
        // and brightness sliders must match within 0.01.
        HSBColor color = HSBColor.FromColor(DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar.GetPaintColor());

        AssertColorPickerSliders(GameObject.Find("ColorPicker").GetComponent<ColorPicker>(), color);
    }

    [Test]
    public IEnumerable CarChangesColorWhenRandomPressed()
    {
        yield return StartCoroutine(OpenCustomPaintAll());

        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        HSBColor color = HSBColor.FromColor(car.GetPaintColor());

        Press("Button-Random");
        ColorPicker colorPicker = GameObject.Find("ColorPicker").GetComponent<ColorPicker>();

        // Random animates the sliders, so the car colour is read only after SlidersAnimated is
        // satisfied. The new colour must differ from the old one, and the sliders must show it.
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));
        HSBColor newColor = HSBColor.FromColor(car.GetPaintColor());
        Assert.False(color.Equals(newColor));
        AssertColorPickerSliders(colorPicker, newColor);
    }

    [Test]
    public IEnumerable CarChangesColorWhenSliderMoved()
    {
        yield return StartCoroutine(OpenCustomPaintAll());

        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        ColorPicker colorPicker = GameObject.Find("ColorPicker").GetComponent<ColorPicker>();

        // Saturation 0 with brightness 1 gives white whatever the hue, and brightness 0 gives
        // black. These exact equalities are checked with no wait, so slider values must reach the
        // car immediately.
        colorPicker.saturationSlider.sliderValue =  0.0f;
        colorPicker.brightnessSlider.sliderValue =  1.0f;
        Assert.That(car.GetPaintColor(), Is.EqualTo(Color.white));

        colorPicker.brightnessSlider.sliderValue =  0.0f;
        Assert.That(car.GetPaintColor(), Is.EqualTo(Color.black));
    }

    [Test]
    public IEnumerable CarColorResetWhenCancelButtonPressed()
    {
        yield return StartCoroutine(OpenCustomPaintAll());
        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        Color oldColor = car.GetPaintColor();
        ColorPicker colorPicker = GameObject.Find("ColorPicker").GetComponent<ColorPicker>();
        // Moving the hue slider is expected to change the car colour, which gives the cancel path
        // below something to revert.
        colorPicker.hueSlider.sliderValue = 0.0f;
        Color newColor = car.GetPaintColor();
        Assert.False(oldColor.Equals(newColor));

        // Cancel raises a confirmation popup. Ok returns to Screen-Customization, after which both
        // the car and the sliders must show the colour from before editing.
        Press("Button-Cancel");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractConfirm")));
        Press("Button-Ok");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));

        Assert.That(car.GetPaintColor(), Is.EqualTo(oldColor));
        AssertColorPickerSliders(colorPicker, HSBColor.FromColor(oldColor));
    }

    [Test]
    public IEnumerable CarColorResetToPreviusWhenCancelPressed()
    {

        // The same detail, Detail-ALL, is used for both the confirmed edit and the cancelled edit.
        yield return StartCoroutine(ResetToPreviousWhenCanelPressed("Detail-ALL", "Detail-ALL"));
    }

    [Test]
    public IEnumerable DetailColorResetToPreviusWhenCancelPressed()
    {
        // The confirmed edit is made on Detail-ALL and the cancelled edit on Detail-DOORS.
        yield return StartCoroutine(ResetToPreviousWhenCanelPressed("Detail-ALL", "Detail-DOORS"));

    }


    [Test]
    public IEnumerable DetailColorIsRemovedWhenAllPaintIsAppliedAbove()
    {
        // The doors detail is painted and confirmed first, so ALL is then painted on top of an
        // existing detail colour.
        Press("Button-2-CustomPaint");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintCustom")));
        Press("Detail-DOORS");
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));
        Press("Button-Random");
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));
        Press("Button-Confirm");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));

        //Paint ALL

        Press("Button-2-CustomPaint");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintCustom")));
        Press("Detail-ALL");
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));
        Press("Button-Random");
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));
        Press("Button-Confirm");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));
        // A second Confirm, on Screen-Customization itself, commits the customization. Button-Back
        // appearing marks the return.
        Press("Button-Confirm");
        yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Button-Back")));

        PlayerCars.PlayerCar playerCar = DependencyInjector.Resolve<EVTELIX.Settings>().Profile.PlayerCars.CurrentCar;
        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;

        // Entry 0 must be disabled once ALL is applied over the doors detail. Entry 9, the one
        // Detail-ALL writes in ResetToPreviousWhenCanelPressed, stays enabled and must equal the
        // car's colour.
        Assert.True(playerCar.CustomizationData.paint[0].IsDisabled());
        Assert.False(playerCar.CustomizationData.paint[9].IsDisabled());
        Assert.That(car.GetPaintColor(), Is.EqualTo(playerCar.CustomizationData.paint[9].Color));

    }
    [Test]
    public IEnumerable StockPaintChangesCarColor()
    {
        Press("Button-1-StockPaint");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintStock")));

        Color color = ApplyFirstStockPaintVariant();

        Press("Button-Confirm");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));

        PurchaseManager purchaseManager = DependencyInjector.Resolve<PurchaseManager>();
        EVTELIX.Settings settings = DependencyInjector.Resolve<EVTELIX.Settings>();

        // needColor starts as white, so if no stock paint of the current car has the purchase
        // manager's stockPaintId, the comparison is made against white. The loop stops at the
        // first matching Id.
        Color needColor = Color.white;
        foreach (var cust in settings.Profile.PlayerCars.CurrentCar.StockCar.Customizations.StockPaints)
        {
            if (cust.Id == purchaseManager.customization.stockPaintId)
            {
                needColor = CarCustomizationData.ToColor(cust.Color);
                break;
            }
        }

        Assert.That(needColor, Is.EqualTo(color));
        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        Assert.That(car.GetPaintColor(), Is.EqualTo(color));
    }

    [Test]
    public IEnumerable StockPaintResetWhenCancelPressed()
    {
        Press("Button-1-StockPaint");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintStock")));

        EVTELIX.Settings settings = DependencyInjector.Resolve<EVTELIX.Settings>();
        // Opening the stock paint screen does not yet save a stockPaintId, and the variant applied
        // below must leave it null after Cancel too.
        Assert.Null(settings.Profile.PlayerCars.CurrentCar.CustomizationData.stockPaintId);

        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        Color oldColor = car.GetPaintColor();

        ApplyFirstStockPaintVariant();

        Press("Button-Cancel");
        
        // A fixed one-second wait is used here instead of a condition. This Cancel path waits for
        // no popup.
        yield return new WaitForSeconds(1.0f);
        Assert.Null(settings.Profile.PlayerCars.CurrentCar.CustomizationData.stockPaintId);
        Assert.That(car.GetPaintColor(), Is.EqualTo(oldColor));
    }


    [Test]
    public IEnumerable CustomPaintResetToPreviousStockPaintWhenCancelPressed()
    {
        // The colour is captured before any stock variant is applied. The final assertion compares
        // the car against it after a custom edit on top of the confirmed stock paint is cancelled.
        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        Color oldColor = car.GetPaintColor();

        Press("Button-1-StockPaint");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintStock")));

        ApplyFirstStockPaintVariant();

        Press("Button-Confirm");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));

        yield return StartCoroutine(OpenCustomPaintAll());
        
        Press("Button-Random");
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));

        Press("Button-Cancel");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractConfirm")));
        Press("Button-Ok");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));

        Assert.That(car.GetPaintColor(), Is.EqualTo(oldColor));
    }

    /// <summary>
    /// Opens custom paint, selects Detail-ALL and waits for the sliders to settle. Callers rely on
    /// the ColorPicker object existing afterwards.
    /// </summary>
    IEnumerator OpenCustomPaintAll()
    {
        Press("Button-2-CustomPaint");
        
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintCustom")));
        Press("Detail-ALL");

        yield return StartCoroutine(WaitFor(new SlidersAnimated()));
    }

    /// <summary>
    /// Each HSB component is compared within 0.01 rather than exactly. For example, a hue slider at
    /// 0.503 against h = 0.5 differs by 0.003 and passes, while 0.52 fails with "difference 0.02"
    /// in the message.
    /// </summary>
    static void AssertColorPickerSliders(ColorPicker colorPicker, HSBColor color)
    {
        Assert.True(Mathf.Abs(colorPicker.hueSlider.sliderValue - color.h) < 0.01, "difference " + Mathf.Abs(colorPicker.hueSlider.sliderValue - color.h));
        Assert.True(Mathf.Abs(colorPicker.saturationSlider.sliderValue - color.s) < 0.01, "difference " + Mathf.Abs(colorPicker.saturationSlider.sliderValue - color.s));
        Assert.True(Mathf.Abs(colorPicker.brightnessSlider.sliderValue - color.b) < 0.01, "difference " + Mathf.Abs(colorPicker.brightnessSlider.sliderValue - color.b));
    }

    /// <summary>
    /// Runs in two passes. The first pass darkens the previous detail, confirms, and checks that
    /// the profile and car hold black. The second pass selects the reset detail, sets it to white
    /// on the car, and cancels through the popup.
    /// </summary>
    IEnumerator ResetToPreviousWhenCanelPressed(string previosDetailButton, string resetedDetailButton)
    {
        Press("Button-2-CustomPaint");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintCustom")));
        Press(previosDetailButton);
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));
        // Brightness 0 gives black regardless of hue and saturation, so the saved entry can be
        // compared with Color.black exactly.
        GameObject.Find("ColorPicker").GetComponent<ColorPicker>().brightnessSlider.sliderValue = 0.0f;

        Press("Button-Confirm");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));

        EVTELIX.Settings settings = DependencyInjector.Resolve<EVTELIX.Settings>();
        // Entry 9 is checked because both callers pass Detail-ALL as the first detail.
        Assert.That(settings.Profile.PlayerCars.CurrentCar.CustomizationData.paint[9].Color, Is.EqualTo(Color.black));

        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        Assert.That(car.GetPaintColor(), Is.EqualTo(Color.black));


        Press("Button-2-CustomPaint");

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintCustom")));
        Press(resetedDetailButton);
        yield return StartCoroutine(WaitFor(new SlidersAnimated()));

        ColorPicker colorPicker = GameObject.Find("ColorPicker").GetComponent<ColorPicker>();
        // Brightness 1 with saturation 0 gives white whatever the hue left by the first pass.
        colorPicker.brightnessSlider.sliderValue = 1.0f;
        colorPicker.saturationSlider.sliderValue = 0.0f;

        Assert.That(car.GetPaintColor(), Is.EqualTo(Color.white));

        Press("Button-Cancel");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractConfirm")));
        Press("Button-Ok");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization")));
    }

    /// <summary>
    /// Pressing the variant element applies its colour to the car as a preview. That colour,
    /// converted by CarCustomizationData.ToColor, is asserted on the car and returned for later
    /// comparisons.
    /// </summary>
    Color ApplyFirstStockPaintVariant()
    {
        var scr = FindUIElement<ScreenStockPaintVariant>("Element-StockPaint-Variant");
        Press(scr);
        Color color = CarCustomizationData.ToColor(scr.customizationColor.Color);
        CarGarage car = DependencyInjector.Resolve<EnvironmentManager>().GetGarageEnvironment().CurrentCar;
        Assert.That(car.GetPaintColor(), Is.EqualTo(color));

        return color;
    }
   
    /// <summary>
    /// The wait finishes once the SpringPosition components on all three slider thumbs have been
    /// disabled for more than 10 calls after an animation started. If no spring enables, the 11th
    /// call marks the animation as started. Tracing that case: startFrames reaches 11 on call 11,
    /// endFrames counts from that same call, and the condition returns true on call 21.
    /// </summary>
    class SlidersAnimated : Condition
    {
        ColorPicker cp;
        bool animationStarted = false;
        byte endFrames = 0;
        byte startFrames = 0;

        public SlidersAnimated()
        {
            // The ColorPicker is looked up once at construction, so the condition must be created
            // only after the picker exists in the scene.
            cp = GameObject.Find("ColorPicker").GetComponent<ColorPicker>();
        }

        public override bool Satisfied()
        {
            // Once any thumb's spring is seen enabled, animationStarted stays true for the life of
            // the condition.
            animationStarted = animationStarted
                || cp.hueSlider.thumb.GetComponent<SpringPosition>().enabled
                || cp.saturationSlider.thumb.GetComponent<SpringPosition>().enabled
                || cp.brightnessSlider.thumb.GetComponent<SpringPosition>().enabled;

            if (!animationStarted)
            {
                // in case animation is not started, no need to wait forever
                startFrames++;
            }
            if (startFrames > 10)
            {
                animationStarted = true;
            }

            // endFrames only grows and is never reset, so calls with all three springs disabled
            // count toward the 11 even if a spring re-enables in between.
            if (animationStarted
                && !cp.hueSlider.thumb.GetComponent<SpringPosition>().enabled
                && !cp.saturationSlider.thumb.GetComponent<SpringPosition>().enabled
                && !cp.brightnessSlider.thumb.GetComponent<SpringPosition>().enabled)
            {
                endFrames ++;
            }

            return endFrames > 10;
        }
    }

}
