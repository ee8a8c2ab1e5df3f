using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

namespace Tests.UI
{
	// The NGUI extensions and UI helpers, reached by the messages NGUI sends, frames run by the engine's loop.
	[TestFixture]
	public class WidgetTests : UiFixture
	{

		/// <summary>
		/// The entries the tests expect, such as "Receiver clicked Button-Buy", name this object,
		/// so its name has to stay "Receiver".
		/// </summary>
		static GameObject Receiver() { return new GameObject("Receiver", typeof(Kit.Recorder)); }

		// A button with its background: the press tints it, then the button's message goes to the target.
		static UISprite AnimatedButton(GameObject target, out GameObject button)
		{
			GameObject go = null;
			UISprite background = null;
			Engine.BuildScene(() => {
				go = new GameObject("Button-Buy", typeof(BoxCollider));
				background = Kit.Widget<UISprite>(go, "Background");
				var anim = go.AddComponent<UIButtonAnimationColorScaleList>();
				// Only the background is tinted, toward red. The press test reads its green
				// channel: below 1 while the press plays and back to 1 once it ends.
				anim.alternateColorTargets.Add(new UIButtonAnimationColorScaleList.AnimationColorElement(background, Color.red));
				anim.alternateScaleTargets = new List<UIButtonAnimationColorScaleList.AnimationScaleElement>();
				anim.labelTargets = new List<UIButtonAnimationColorScaleList.AnimationLabelElement>();
				var send = go.AddComponent<UIButtonAnimatedSendMessage>();
				send.target = target;
				send.messageName = "Clicked";
				// The disabler greys just this background. It turns (0.5, 0.5, 0.5, 1) when
				// disabled and white when enabled again.
				Kit.Set(go.AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[] { background });
			});
			button = go;
			return background;
		}

		[Test]
		public void AnimatedButtonPlaysItsPressThenSendsItsMessage()
		{
			var background = AnimatedButton(Receiver(), out var button);
			Kit.Press(button);
			// Three frames in, the tint is under way but nothing has been logged. The message
			// waits for the press animation to end.
			Engine.RunFrames(3);
			Assert.That(background.color.g, Is.LessThan(1f));
			Assert.IsEmpty(Kit.Log);
			// The message is allowed up to 30 frames. When it arrives, the tint has already
			// returned to full green.
			Assert.IsTrue(Engine.RunUntil(() => Kit.Log.Count > 0, 30));
			CollectionAssert.AreEqual(new[] { "Receiver clicked Button-Buy" }, Kit.Log);
			Assert.AreEqual(1f, background.color.g, 1e-5f);
		}

		[Test]
		public void DisabledAnimatedButtonIsGreyAndSilent()
		{
			var background = AnimatedButton(Receiver(), out var button);
			var disabler = button.GetComponent<UIButtonAnimatedDisabler>();
			// SetEnabled greys the background at once, with no frames run.
			disabler.SetEnabled(false);
			Assert.AreEqual(new Color(0.5f, 0.5f, 0.5f, 1f), background.color);
			Kit.Press(button);
			// This waits as long as the enabled press is given at most, so an empty log means the
			// press was ignored, not that it was slow.
			Engine.RunFrames(30);
			Assert.IsEmpty(Kit.Log);
			disabler.SetEnabled(true);
			Assert.AreEqual(Color.white, background.color);
			Kit.Press(button);
			Assert.IsTrue(Engine.RunUntil(() => Kit.Log.Count > 0, 30));
		}

		static UIAnimatedCheckbox Checkbox(GameObject receiver, bool noDisabling = false)
		{
			UIAnimatedCheckbox box = null;
			Engine.BuildScene(() => {
				box = new GameObject("Checkbox-Sound").AddComponent<UIAnimatedCheckbox>();
				Kit.Set(box, "recieverGO", receiver);
				Kit.Set(box, "messageName", "Clicked");
				Kit.Set(box, "sendParameter", true);
				// With noDisabling set, a press on a checked box leaves it checked and sends
				// nothing, as a radio button does.
				Kit.Set(box, "noDisabling", noDisabling);
				Kit.Set(box, "label", Kit.Widget<UILabel>(box.gameObject, "Label"));
				Kit.Set(box, "alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(box.gameObject, "Check") });
			});
			return box;
		}

		[Test]
		public void AnimatedCheckboxFadesItsMarkThenTellsTheReceiver()
		{
			var box = Checkbox(Receiver());
			var mark = box.GetComponentInChildren<UISprite>();
			Kit.Press(box.gameObject);
			Engine.RunFrames(2);
			// Two frames after the press the box still reads checked. It flips only when the fade
			// ends, and the mark is then fully transparent.
			Assert.IsTrue(box.isChecked, "changes when the animation ends");
			Assert.IsTrue(Engine.RunUntil(() => !box.isChecked, 30));
			Assert.AreEqual(0f, mark.alpha);
			CollectionAssert.AreEqual(new[] { "Receiver clicked Checkbox-Sound" }, Kit.Log);
		}

		[Test]
		public void CheckboxSetsSilentlyAndRadioButtonsStayOn()
		{
			var box = Checkbox(Receiver());
			bool finished = false;
			box.onAnimationFinishedForcedEvent = () => finished = true;
			// Setting isChecked directly plays the fade and raises onAnimationFinishedForcedEvent.
			// The empty log at the end shows no message went to the receiver.
			box.isChecked = false;
			Assert.IsTrue(Engine.RunUntil(() => finished, 30));
			Assert.IsFalse(box.isChecked);
			// SetCheckedForce shows the mark at full alpha in the same call, without an animation.
			box.SetCheckedForce(true);
			Assert.AreEqual(1f, box.GetComponentInChildren<UISprite>().alpha);
			// This finds the receiver made at the top of this test, so both boxes report to one
			// log.
			var radio = Checkbox(GameObject.Find("Receiver"), true);
			Kit.Press(radio.gameObject);
			Engine.RunFrames(30);
			Assert.IsTrue(radio.isChecked);
			Assert.IsEmpty(Kit.Log);
		}

		// A drag list of the given scroll type over its clip area, and its members (100 x 100) added from one prefab.
		static List<ElementdraggablePanelMember> DragPanel(ElementDraggablePanel.DraggablePanelScrollType type, Vector4 clip, int count, out ElementDraggablePanel panel)
		{
			var item = Engine.NewPrefab("Item");
			// Every member is 100 x 100, so a clip 300 wide holds three of them.
			item.AddComponent<ElementdraggablePanelMember>().BoxCollider.size = new Vector3(100, 100, 1);
			item.AddComponent<Kit.Recorder>();
			ElementDraggablePanel list = null;
			Engine.BuildScene(() => {
				list = new GameObject("List").AddComponent<ElementDraggablePanel>();
				list.GetComponent<UIPanel>().clipRange = clip;
				Kit.Set(list, "panelScrollType", type);
			});
			panel = list;
			// Each member is named after its index and the prefab, e.g. "PanelMember [4]{Item}".
			return Enumerable.Range(0, count).Select(i => list.AddPanelMember<ElementdraggablePanelMember>(item)).ToList();
		}

		[Test]
		public void DragPanelScrollsItsMembersAndSpringsBackToTheEdge()
		{
			// The clip area is 300 wide, so after AlignLeft members 0 to 2 are active and 3 and 4
			// are inactive.
			var members = DragPanel(ElementDraggablePanel.DraggablePanelScrollType.Horizontal, new Vector4(0, 0, 300, 100), 5, out var panel);
			Assert.AreEqual("PanelMember [4]{Item}", members[4].name);
			panel.AlignLeft();
			CollectionAssert.AreEqual(new[] { true, true, true, false, false }, members.Select(m => m.gameObject.activeSelf));
			// A short press-drag-release of 20 to the left. After 150 frames the list rests at
			// -300 with the last three members active, and those still take clicks.
			members[0].SendMessage("OnPress", true);
			members[0].SendMessage("OnDrag", new Vector2(-20, 0));
			members[0].SendMessage("OnPress", false);
			Engine.RunFrames(150);
			Assert.AreEqual(-300f, members[0].transform.parent.localPosition.x, 0.01f);
			CollectionAssert.AreEqual(new[] { false, false, true, true, true }, members.Select(m => m.gameObject.activeSelf));
			Kit.Press(members[3].gameObject);
			Assert.Contains("PanelMember [3]{Item} member clicked", Kit.Log);
		}

		[Test]
		public void VerticalDragPanelShowsTheRowsInItsClipArea()
		{
			// A clip 320 high holds all three 100-high rows.
			var rows = DragPanel(ElementDraggablePanel.DraggablePanelScrollType.Vertical, new Vector4(0, 100, 100, 320), 3, out _);
			CollectionAssert.AreEqual(new[] { true, true, true }, rows.Select(m => m.gameObject.activeSelf));
		}

		[Test]
		public void ScreenWidthHelpersScaleForTheAspectRatio()
		{
			// 1024 x 768 is 4:3. The scaled object gets 0.75 here and 1 at 1280 x 720 (16:9),
			// matching (4/3) / (16/9) = 0.75.
			Screen.width = 1024;
			Screen.height = 768;
			Assert.AreEqual(AspectRatioManager.AspectRatio.Ar_4_3, DependencyInjector.Resolve<AspectRatioManager>().aspectRatio);
			var scaled = new GameObject("Scaled", typeof(UIScaleAccordingScreenWidth));
			// The scale is applied by the frame loop, not on creation.
			Engine.RunFrames(1);
			Assert.AreEqual(0.75f, scaled.transform.localScale.x, 1e-5f);
			Screen.width = 1280;
			Screen.height = 720;
			Engine.RunFrames(1);
			Assert.AreEqual(1f, scaled.transform.localScale.x, 1e-5f);
			// 1000 x 720 fits no known ratio, so a fresh manager reports Unknown.
			Screen.width = 1000;
			Assert.AreEqual(AspectRatioManager.AspectRatio.Unknown, new AspectRatioManager().aspectRatio);
		}

		[Test]
		public void LocalizationFollowsTheDeviceLanguageAndTheUnits()
		{
			// The empty startingLanguage leaves the choice to the device language, which is read
			// while the scene is built.
			Application.systemLanguage = SystemLanguage.German;
			Engine.BuildScene(() => {
				var loc = new GameObject("Localization").AddComponent<Localization>();
				loc.startingLanguage = "";
				loc.gameObject.AddComponent<DeviceLanguageAwareLocalization>();
			});
			// Switching the device to English afterwards must not change the language already
			// chosen.
			Application.systemLanguage = SystemLanguage.English;
			Assert.AreEqual("German", Localization.instance.currentLanguage);
			Localization.instance.Set("distance-km", "Kilometres");
			Localization.instance.Set("distance-mi", "Miles");
			Options.IsMetric = true;
			GameObject label = null;
			Engine.BuildScene(() => {
				label = new GameObject("Label-Distance", typeof(UILocalizeMetricImperial));
				Kit.Set(label.GetComponent<UILocalizeMetricImperial>(), "keyMetric", "distance-km");
				Kit.Set(label.GetComponent<UILocalizeMetricImperial>(), "keyImperial", "distance-mi");
			});
			Engine.RunFrames(1);
			Assert.AreEqual("Kilometres", label.GetComponent<UILabel>().text);
			// Toggling the label off and on makes it read its key again, now the imperial one.
			Options.IsMetric = false;
			label.SetActive(false);
			label.SetActive(true);
			Assert.AreEqual("Miles", label.GetComponent<UILabel>().text);
		}

		static Touch Finger(int id, float x, float y, TouchPhase phase) { return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase }; }

		[Test]
		public void TouchInputTracksDragAndPinch()
		{
			// Touches outside the 500 x 500 rect are ignored.
			var input = new InputWrapper(new Rect(0, 0, 500, 500));
			Input.SimulateTouches(Finger(1, 100, 100, TouchPhase.Began));
			input.Update();
			Assert.IsTrue(input.inputStart1 && input.inputOccured);
			Input.SimulateTouches(Finger(1, 130, 90, TouchPhase.Moved));
			input.Update();
			// dx and dy are the move from (100, 100) to (130, 90).
			Assert.AreEqual(new Vector2(30, -10), new Vector2(input.dx, input.dy));
			Input.SimulateTouches(Finger(1, 130, 90, TouchPhase.Stationary), Finger(2, 230, 90, TouchPhase.Began));
			input.Update();
			Assert.IsTrue(input.inputStart2 && input.isZoomGesture());
			// The fingers' spread grows from 100 to 150, so dz is 50. While two fingers are down,
			// no drag is reported.
			Input.SimulateTouches(Finger(1, 130, 90, TouchPhase.Stationary), Finger(2, 280, 90, TouchPhase.Moved));
			input.Update();
			input.Update();
			Assert.AreEqual(50f, input.dz, 1e-4f);
			Assert.AreEqual(new Vector2(0, 0), new Vector2(input.dx, input.dy), "no drag while pinching");
		}

		[Test]
		public void TouchInputFiltersAndSwitchesFingers()
		{
			var input = new InputWrapper(new Rect(0, 0, 500, 500));
			Input.SimulateTouches(Finger(1, 600, 100, TouchPhase.Began));
			input.Update();
			Assert.IsFalse(input.inputOccured, "outside the filter rect");
			// Both fingers touch down; then the first lifts while the second moves to (60, 50).
			Input.SimulateTouches(Finger(1, 10, 10, TouchPhase.Began), Finger(2, 50, 50, TouchPhase.Began));
			input.Update();
			Input.SimulateTouches(Finger(1, 10, 10, TouchPhase.Ended), Finger(2, 60, 50, TouchPhase.Moved));
			input.Update();
			Assert.IsTrue(input.inputEnd1 && !input.isZoomGesture());
			// After the first finger lifts, the second finger's position is reported as Finger1
			// and the zoom gesture ends.
			Assert.AreEqual(new Vector2(60, 50), input.Finger1, "the second finger takes over");
		}

		[Test]
		public void SoundsPlayOnTheButtonsTriggerAndOnScreenShow()
		{
			new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
			var button = new GameObject("Button", typeof(UIButtonSoundRandom)).GetComponent<UIButtonSoundRandom>();
			button.audioClips = new List<AudioClip> { new AudioClip() };
			button.pitch = 1.5f;
			// OnClick alone plays nothing. OnPress(true) plays a clip from the list with the given
			// pitch.
			button.SendMessage("OnClick");
			Assert.IsNull(Object.FindObjectOfType<AudioSource>(), "plays on press only");
			button.SendMessage("OnPress", true);
			Assert.AreEqual(1.5f, Object.FindObjectOfType<AudioSource>().pitch);
			Kit.Scene();
			var prefab = Kit.Prefab("Screen-A");
			var sounds = prefab.AddComponent<UIScreenSounds>();
			sounds.soundOnShow.Add(new AudioClip());
			sounds.pitch = 0.8f;
			// The screen's show sound plays with the screen's pitch within two frames of
			// instantiating it.
			UIScreenStaticManager.InstantiateScreen(prefab);
			Engine.RunFrames(2);
			Assert.AreEqual(0.8f, Object.FindObjectOfType<AudioSource>().pitch);
		}
	}
}
