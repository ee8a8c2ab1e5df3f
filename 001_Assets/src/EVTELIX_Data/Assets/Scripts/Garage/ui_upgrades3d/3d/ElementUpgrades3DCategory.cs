/*
 * Draws one upgrade category as a clickable label in the 3D garage view, joined to a point on the
 * car by a leader line. The line is a horizontal stroke under the label, an inclined stroke, and a
 * circle at the car point. `Start` finds the named child objects. `ResetLabelAnchors` picks which
 * side of the car point the label anchors to. `CreateOrUpdateLines` reads that anchor side to lay
 * out the line pieces, creating them on first use. `Unfold` animates those pieces, so it needs
 * `CreateOrUpdateLines` to have run first. Presses are passed to `categoryPanels.SelectCategory`.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;
using System;

public class ElementUpgrades3DCategory : MonoBehaviour {
	public CategoryPanels categoryPanels;
	public UpgradeCategory category;

	public const float SELECTED_SCALE = 1.4f;

	private const float LINE_WIDTH = 4f;
	private const float LINE_DIF = .4f; // 10f / 25f
	private const float CIRCLE_RADIUS = 14f;
	private const float CIRCLE_SCALE = CIRCLE_RADIUS * 3f;

	public UIWidget[] markWidgets;

	private Transform border;

	private Transform label;
	private UIAnchor labelAnchor;

	private Transform horizLine;
	private Transform inclLine;
	private Transform circle;

	private bool selected;

	public Transform tweenPanel;
	public GameObject tweenScale;

	void Start() {
		border = gameObject.GetFirstChildByName("Border-Normal").transform;
		label = gameObject.GetFirstChildByName("Label").transform;
		labelAnchor = label.GetComponent<UIAnchor>();
		tweenPanel = gameObject.GetFirstChildByName("TweenPanel").transform;
		tweenScale = gameObject.GetFirstChildByName("TweenScale");
	}

	public bool Selected {
		get { return selected; }
		set {
			if (selected == value) {
				return;
			}

			// Only x and y are scaled, to 1.4 when selected and back to 1 otherwise.
			GameObject gameObj = tweenScale;
			Vector3 scale = Vector3.one;
			if (value) {
				scale.x = scale.y = SELECTED_SCALE;
			}

			TweenScale tween = TweenScale.Begin(gameObj, 0.1f, scale);

			// The `selected` field changes only when the scale tween finishes. During those 0.1 s
			// the getter still returns the old value. After that, every mark widget fades fully in
			// or out.
			tween.onFinished += a => {
				selected = value;
				foreach (var w in markWidgets) {
					TweenAlpha.Begin(w.gameObject, 0.2f, selected ? 1f : 0f);
				}
			};
		}
	}

	/// <summary>
	/// The inclined line grows from zero width over 0.25 s. The horizontal line then grows over
	/// 0.25 s. Alongside it, the panel grows over 0.125 s after a 0.125 s delay. The callback fires
	/// when the panel tween ends.
	/// </summary>
	public void Unfold(Action callback) {
		tweenPanel.gameObject.SetActive(false);

		Vector3 horizScale = horizLine.localScale;
		Vector3 horizScaleTo = horizScale;
		horizScaleTo.x = 0f;
		horizLine.localScale = horizScaleTo;

		Vector3 inclScale = inclLine.localScale;
		Vector3 inclScaleTo = inclScale;
		inclScaleTo.x = 0f;
		inclLine.localScale = inclScaleTo;

		TweenScale tween = TweenScale.Begin(inclLine.gameObject, 0.25f, inclScale);
		tween.onFinished += a => {
			TweenScale.Begin(horizLine.gameObject, 0.25f, horizScale);

			tweenPanel.gameObject.SetActive(true);

			Vector3 scale = tweenPanel.localScale;
			Vector3 scaleTo = scale;
			scaleTo.x = 0f;
			tweenPanel.localScale = scaleTo;

			TweenScale t2 = TweenScale.Begin(tweenPanel.gameObject, 0.125f, scale);
			t2.delay = 0.125f;

			if (callback != null) {
				t2.onFinished += b => {
					callback();
				};
			}
		};
	}

	public void CreateOrUpdateLines(Transform point, GameObject linePrefab, GameObject circlePrefab) {
		// Content width is the wider of the border and the label, plus 16 units of padding. The
		// border width includes both its own scale and the `tweenScale` object's scale.
		float localContentW = 0f;

		{
			Bounds borderBounds = NGUIMath.CalculateRelativeWidgetBounds(border);
			float wallW = borderBounds.size.x * border.localScale.x * tweenScale.transform.localScale.x;
			float labelW = label.GetComponent<UILabel>().relativeSize.x * label.localScale.x;
			localContentW = Mathf.Max(wallW, labelW);

			localContentW += 16f;
		}

		Vector3 carPointWorldPos = categoryPanels.CarToWorld(point);

		// The side is taken from the anchor set by `ResetLabelAnchors`: 1 for TopRight, -1
		// otherwise.
		int side = labelAnchor.side == UIAnchor.Side.TopRight ? 1 : -1;
		Vector3 circlePos = transform.InverseTransformPoint(carPointWorldPos);
		circlePos.z = label.localPosition.z;

		float xDist = Mathf.Abs(label.localPosition.x - circlePos.x);

		Vector3 horizLineScale;
		// The horizontal line is at least as long as the content. For example, a 300 unit gap to
		// the car point gives 120, and a content width of 150 wins.
		horizLineScale.x = Mathf.Max(xDist * LINE_DIF, localContentW);
		horizLineScale.y = LINE_WIDTH;
		horizLineScale.z = 1f;

		Vector3 horizLinePos = label.localPosition;
		horizLinePos.y -= LINE_WIDTH;

		UIWidget.Pivot horizLinePivot = UIWidget.Pivot.TopLeft;
		if (side < 0) {
			horizLinePos.x += (horizLineScale.x - LINE_WIDTH);
			horizLinePivot = UIWidget.Pivot.BottomRight;
		} else {
			horizLinePos.x -= (horizLineScale.x - LINE_WIDTH);
			horizLinePivot = UIWidget.Pivot.BottomLeft;
		}

		Vector3 inclLineScale;
		inclLineScale.x = 0f;
		inclLineScale.y = LINE_WIDTH;
		inclLineScale.z = 1f;

		Vector3 inclLinePos1 = circlePos;
		Vector3 inclLinePos2 = horizLinePos;

		// When the line end lies past the circle in the side's direction, the endpoints stay
		// unchanged. Otherwise the start is raised by half a line width and the end by the
		// horizontal line's thickness.
		if (side > 0 && inclLinePos2.x < inclLinePos1.x ||
				side < 0 && inclLinePos2.x > inclLinePos1.x) {
		} else {
			inclLinePos1.y += inclLineScale.y / 2f;
			inclLinePos2.y += horizLineScale.y;
		}

		// Only x and y count toward the inclined length.
		inclLineScale.x = Vector2.Distance(inclLinePos2, inclLinePos1);

		UIWidget.Pivot point1Pivot = side > 0 ? UIWidget.Pivot.TopLeft : UIWidget.Pivot.TopRight;
		// `Asin` only returns -90 to 90 degrees. The same side test below mirrors the angle to 180
		// minus it when the line runs back past the circle.
		float angle = side * Mathf.Rad2Deg * Mathf.Asin((inclLinePos2.y - inclLinePos1.y) / inclLineScale.x);

		if (side > 0 && inclLinePos2.x < inclLinePos1.x || side < 0 && inclLinePos2.x > inclLinePos1.x) {
			angle = 180f - angle;
		}

		float rad = angle * Mathf.Deg2Rad;

		// The line start is moved CIRCLE_RADIUS (14) along the line's angle, so it begins at the
		// circle's rim. The length is then cut by that same distance.
		float circleElementX = CIRCLE_RADIUS * Mathf.Cos(rad);
		float circleElementY = CIRCLE_RADIUS * Mathf.Sin(rad);

		Vector3 circlePoint = inclLinePos1;
		if (side > 0) {
			inclLinePos1.x += circleElementX;
			inclLinePos1.y += circleElementY;
		} else {
			inclLinePos1.x -= circleElementX;
			inclLinePos1.y -= circleElementY;
		}

		inclLineScale.x -= Vector2.Distance(inclLinePos1, circlePoint);

		// Line and circle children are created once and reused on later calls.
		if (horizLine == null) {
			GameObject obj = NGUITools.AddChild(this.gameObject, linePrefab);
			obj.name = "HorizLine";
			horizLine = obj.transform;
		}

		horizLine.GetComponent<UISprite>().pivot = horizLinePivot;
		horizLine.localPosition = horizLinePos;
		horizLine.localScale = horizLineScale;

		if (inclLine == null) {
			GameObject objA = NGUITools.AddChild(this.gameObject, linePrefab);
			objA.name = "InclLine";
			inclLine = objA.transform;
		}

		inclLine.GetComponent<UISprite>().pivot = point1Pivot;
		inclLine.localPosition = inclLinePos1;
		inclLine.localScale = inclLineScale;
		inclLine.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);

		if (circle == null) {
			GameObject objB = NGUITools.AddChild(this.gameObject, circlePrefab);
			objB.name = "Circle";
			circle = objB.transform;
		}

		Vector3 circleScale;
		// The circle sprite is scaled to 42, which is three times CIRCLE_RADIUS.
		circleScale.x = circleScale.y = CIRCLE_SCALE;
		circleScale.z = 1f;

		circle.localPosition = circlePos;
		circle.localScale = circleScale;
	}

	public void ResetLabelAnchors(Transform carPoint) {
		GameObject labelObj = label.gameObject;

		UIAnchor anchor = labelObj.GetComponent<UIAnchor>();
		UILabel uiLabel = labelObj.GetComponent<UILabel>();

		Vector3 carPointWorldPos = categoryPanels.CarToWorld(carPoint);

		// A category to the right of the car point in world x anchors its label TopRight with a
		// BottomRight pivot. This is the side that `CreateOrUpdateLines` reads back.
		int side = transform.position.x > carPointWorldPos.x ? 1 : -1;
		if (side > 0) {
			anchor.side = UIAnchor.Side.TopRight;
			uiLabel.pivot = UIWidget.Pivot.BottomRight;
		} else {
			anchor.side = UIAnchor.Side.TopLeft;
			uiLabel.pivot = UIWidget.Pivot.BottomLeft;
		}
	}

	private void OnPress(bool isPressed) {
		// Only the press-down event selects; the release is ignored.
		if (!isPressed) {
			return;
		}

		categoryPanels.SelectCategory(this);
	}
}
