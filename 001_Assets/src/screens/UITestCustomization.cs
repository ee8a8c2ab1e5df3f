/*
 * Checks, in offline mode, that the Customization scene loads a CarGarage object and that clicking
 * Button-ViewCar opens Screen-Customization-ViewCar.
 */
using System.Collections;

using NUnit.Framework;

public class UITestCustomization : UITest {

    [Test]
    public IEnumerable ViewCarOpenedWhenCarIsPressed()
    {
        DependencyInjector.Resolve<OfflineModeManager>().EnableOfflineMode();
        yield return StartCoroutine(LoadScene("Customization"));
        yield return StartCoroutine(WaitFor(new ObjectAppeared<CarGarage>()));

        var car = FindObjectOfType(typeof (CarGarage));
        Assert.That(car, Is.Not.Null);

        Click("Button-ViewCar");

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Customization-ViewCar")));
    }

}
