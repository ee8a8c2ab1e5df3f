/*
 * Lays out the seven upgrade-category panels of the garage UI around the 3D car, and links each
 * panel to a matching point on the car model. Start finds the left, top and bottom UIAnchors and
 * the child panels. Init may run before or after Start; the car points are gathered only once both
 * have run. The points are sorted by their position in UI space, so the lower-x half gets panels
 * on the left and the rest on the right. ShowCategories hides the panels, lays them out, draws
 * lines a frame later, then shows and unfolds the panels and turns on per-frame line updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class CategoryPanels : MonoBehaviour {
	/// <summary>
	/// Sizes carPoints. Each constant below is looked up as a name part on the car, but Category
	/// matches the found object's full name exactly.
	/// </summary>
	private const int NUM_PANELS = 7;

	private const string ENGINE = "ui_engine";
	private const string DRIVETRAIN = "ui_drivetrain";
	private const string FORCED_IND = "ui_forced_ind";
	private const string GRIP = "ui_grip";
	private const string INTAKE = "ui_intake";
	private const string NITRO = "ui_nitrous";
	private const string WEIGHT = "ui_weight";
	
	[Inject]
	private EnvironmentManager garageManager;

	private Transform anchorLeft;
	private Transform anchorTop;
	private Transform anchorBottom;
	private Transform[] carPoints = new Transform[NUM_PANELS];
	public GameObject linePrefab;
	public GameObject circlePrefab;

	private Camera uiCamera;
	public Action<UpgradeCategory> onSelected;

	private Bounds panelDefaultBounds;
	/// <summary>
	/// startCalled and initCalled let Start and Init run in either order; CreateCarPoints starts
	/// only once both are true.
	/// </summary>
	private bool startCalled;
	private bool initCalled;
	private ElementUpgrades3DCategory[] panels;
	/// <summary>
	/// Set once every panel has unfolded; from then on LateUpdate redraws the lines every frame.
	/// </summary>
	private bool updatingLines;

	void Start() {
		DependencyInjector.Inject(this);

		uiCamera = transform.parent.camera;

		foreach (Transform child in transform.parent) {
			UIAnchor anch = child.GetComponent<UIAnchor>();
			if (anch == null)
				continue;

			switch (anch.side) {
				case UIAnchor.Side.Left:
					anchorLeft = anch.transform;
					break;
				case UIAnchor.Side.Top:
					anchorTop = anch.transform;
					break;
				case UIAnchor.Side.Bottom:
					anchorBottom = anch.transform;
					break;
			}
		}

		// Bounds of the first child, used as the default panel size when computing the side
		// radius.
		panelDefaultBounds = NGUIMath.CalculateRelativeWidgetBounds(transform.GetChild(0));

		panels = GetComponentsInChildren<ElementUpgrades3DCategory>();
		
		startCalled = true;
		// Init ran before Start and returned early, so it is finished here.
		if (initCalled) {
			Init();
		}
	}

	public void Init() {
		initCalled = true;
		if (!startCalled) {
			return;
		}

		CarGarage car = garageManager.GetGarageEnvironment().CurrentCar;
		StartCoroutine(CreateCarPoints(car));
	}

	private IEnumerator CreateCarPoints(CarGarage car) {
		// A missing car gets a single retry after two seconds.
		if (car == null) {
			yield return new WaitForSeconds(2f);
			car = garageManager.GetGarageEnvironment().CurrentCar;
		}
		
		carPoints[0] = car.gameObject.GetFirstChildByNamePart(ENGINE).transform;
		carPoints[1] = car.gameObject.GetFirstChildByNamePart(DRIVETRAIN).transform;
		carPoints[2] = car.gameObject.GetFirstChildByNamePart(FORCED_IND).transform;
		carPoints[3] = car.gameObject.GetFirstChildByNamePart(GRIP).transform;
		carPoints[4] = car.gameObject.GetFirstChildByNamePart(INTAKE).transform;
		carPoints[5] = car.gameObject.GetFirstChildByNamePart(NITRO).transform;
		carPoints[6] = car.gameObject.GetFirstChildByNamePart(WEIGHT).transform;
		
		SortCarPoints();
	}

	private IEnumerator DoCreateLines(Action callback) {
		// Waits one frame, so the lines are built after the panels have been positioned.
		yield return null;

		UpdateLines();

		if (callback != null) {
			callback();
		}
	}

	void LateUpdate() {
		if (updatingLines) {
			UpdateLines();
		}
	}

	private void UpdateLines() {
		foreach (Transform point in carPoints) {
			Panel(Category(point.name).Value).CreateOrUpdateLines(point, linePrefab, circlePrefab);
		}
	}

	/// <summary>
	/// Orders points by one axis of their UI-space position (index 0 is x, 1 is y). Differences
	/// within Mathf.Approximately count as equal, and reversed gives descending order.
	/// </summary>
	class CompareWorldPosition : IComparer<Transform> {
		private readonly int index;
		private readonly CategoryPanels self;
		private readonly bool reversed;

		public CompareWorldPosition(int n, CategoryPanels s, bool r = false) {
			index = n;
			self = s;
			reversed = r;
		}

		public int Compare(Transform l, Transform r) {
			Vector3 lw = self.CarToWorld(l);
			Vector3 rw = self.CarToWorld(r);

			float d = lw[index] - rw[index];
			int result = Mathf.Approximately(d, 0f) ? 0 : (d > 0 ? 1 : -1);
			return reversed ? -result : result;
		}
	}

	/// <summary>
	/// Stacks the panels for carPoints[start..end) upward from bottom, with dir -1 for the left
	/// side and 1 for the right. Each x is ±(radius + the next value of {-20, 0, -40}). With radius
	/// 300 on the left, the panels land at x = -280, -300, -260.
	/// </summary>
	private void PositionPanels(float radius, float top, float bottom, float horizSpace, float vertSpace, int dir,
		int start, int end) {
		Vector3 pos = Vector3.zero;
		Vector2 sum = new Vector2(0, bottom);
		int[] radiusValues = { -20, 0, -40 };

		int i = start;
		for (; i < end; i++) {
			Transform point = carPoints[i];

			ElementUpgrades3DCategory panel = Panel(Category(point.name).Value);
			Bounds panelBounds = NGUIMath.CalculateRelativeWidgetBounds(panel.tweenPanel);

			// Stops stacking when the next panel would pass the top anchor.
			if (sum.y + panelBounds.size.y > top) {
				break;
			}

			sum.y += panelBounds.extents.y;
			float rad = (radius + radiusValues[(i - start) % radiusValues.Length]);
			sum.x = dir > 0 ? rad : -rad;
			pos = sum;

			float horizInterval = panelBounds.extents.x + horizSpace;
			sum.x += dir > 0 ? -horizInterval : horizInterval;
			sum.y += panelBounds.extents.y + vertSpace;

			panel.transform.localPosition = pos;
			panel.ResetLabelAnchors(point);
		}

		// Steps back to the last stacked panel. That panel and every panel that did not fit are
		// sorted by x, then laid out in a horizontal row at its height.
		i--;
		Array.Sort(carPoints, i, end - i, new CompareWorldPosition(0, this, dir > 0));

		for (int p = i; p < end; p++) {
			Transform point = carPoints[p];
			ElementUpgrades3DCategory panel = Panel(Category(point.name).Value);
			Bounds panelBounds = NGUIMath.CalculateRelativeWidgetBounds(panel.tweenPanel);

			// Moves by half the panel width before placing the panel, so neighbours in the row do
			// not overlap.
			sum.x += dir > 0 ? -panelBounds.extents.x : panelBounds.extents.x;

			panel.transform.localPosition = pos;
			float horizInterval = panelBounds.extents.x + horizSpace;
			sum.x += dir > 0 ? -horizInterval : horizInterval;
			pos.x = sum.x;

			panel.ResetLabelAnchors(point);
		}
	}

	/// <summary>
	/// Projects a car point through the garage's main camera to the screen, then into the UI
	/// camera's world space. Sorting and layout therefore use UI coordinates.
	/// </summary>
	public Vector3 CarToWorld(Transform point) {
		Vector3 carPointScreenPos = garageManager.GetGarageEnvironment().mainCamera.WorldToScreenPoint(point.position);
		return uiCamera.ScreenToWorldPoint(carPointScreenPos);
	}

	/// <summary>
	/// Sorts by x, then each half by y. With seven points, indices 0 to 2 form the left half and 3
	/// to 6 the right.
	/// </summary>
	private void SortCarPoints() {
		Array.Sort(carPoints, new CompareWorldPosition(0, this));
		Array.Sort(carPoints, 0, carPoints.Length / 2, new CompareWorldPosition(1, this));
		Array.Sort(carPoints, carPoints.Length / 2, carPoints.Length - carPoints.Length / 2, new CompareWorldPosition(1, this));
	}

	/// <summary>
	/// Matches exact names only, and GRIP maps to TIRES. Any other name gives null, so calling
	/// .Value on the result would throw.
	/// </summary>
	private UpgradeCategory? Category(string name) {
		return name.Equals(ENGINE)
				? UpgradeCategory.ENGINE
				: name.Equals(DRIVETRAIN)
						? UpgradeCategory.DRIVETRAIN
						: name.Equals(FORCED_IND)
								? UpgradeCategory.FORCED_INDUCTION
								: name.Equals(INTAKE)
										? UpgradeCategory.INTAKE
										: name.Equals(NITRO)
												? UpgradeCategory.NITRO
												: name.Equals(GRIP)
														? UpgradeCategory.TIRES
														: name.Equals(WEIGHT)
																? UpgradeCategory.WEIGHT
																: (UpgradeCategory?)null;
	}

	private ElementUpgrades3DCategory Panel(UpgradeCategory c) {
		return Array.Find(panels, p => p.category == c);
	}

	/// <summary>
	/// Turns the podium back to zero yaw, then re-sorts the points, because their projected
	/// positions have changed.
	/// </summary>
	public void PlaceCamera(Action callback) {
		Action act = () => {
			SortCarPoints();
			callback();
		};
		StartCoroutine(DoRotateCar(act));
	}

	private IEnumerator DoRotateCar(Action callback) {
		yield return new WaitForEndOfFrame();

		Transform p = ((GarageEnvironment)garageManager.GetGarageEnvironment()).viewCarController.podium;
		Quaternion rotTo = Quaternion.AngleAxis(0, Vector3.up);

		Quaternion rotFrom = p.rotation;

		// t rises from 0 toward 1 over about two seconds. The factor 0.5 - cos(tπ)/2 eases from 0,
		// through 0.5 at t = 0.5, toward 1.
		for (float t = 0; t < 1; t += Time.deltaTime / 2f) {
			p.rotation =
					Quaternion.Lerp(rotFrom, rotTo, 0.5f - Mathf.Cos(t * Mathf.PI) / 2f);
			yield return new WaitForEndOfFrame();
		}

		callback();
	}

	public void ShowCategories(Action callback) {
		Hide();
		
		PositionPanels();

		StartCoroutine(DoCreateLines(() => {
			Show();
			UnfoldPanels(callback);
		}));
	}

	/// <summary>
	/// Counts the panels down as each reports that it has unfolded. updatingLines and the callback
	/// fire only after the last one, and only when a callback was given.
	/// </summary>
	private void UnfoldPanels(Action callback) {
		int cnt = panels.Length;
		Action act = () => {
			if (--cnt == 0 && callback != null) {
				updatingLines = true;
				callback();
			}
		};

		foreach (ElementUpgrades3DCategory panel in panels) {
			panel.Unfold(act);
		}
	}

	private void PositionPanels() {
		// The radius is the left anchor's distance from centre minus half a default panel width.
		// Stacking starts 80 units above the bottom anchor.
		float radius = Mathf.Abs(anchorLeft.localPosition.x) - panelDefaultBounds.extents.x;
		float top = anchorTop.localPosition.y;
		float bottom = anchorBottom.localPosition.y + 80f;

		PositionPanels(radius, top, bottom, 0f, 0f, -1, 0, carPoints.Length / 2);
		PositionPanels(radius, top, bottom, 0f, 0f, 1, carPoints.Length / 2, carPoints.Length);
	}

	private void SelectPanel(ElementUpgrades3DCategory unselected, ElementUpgrades3DCategory selected) {
		if (unselected) {
			unselected.Selected = false;
		}

		if (selected) {
			selected.Selected = true;
		}
	}

	public void SelectCategory(ElementUpgrades3DCategory next) {
		ElementUpgrades3DCategory selectedPanel = Array.Find(panels, c => c.Selected);
		// Reselecting the panel that is already selected does nothing and does not raise
		// onSelected.
		if (selectedPanel == next) {
			return;
		}

		SelectPanel(selectedPanel, next);

		if (onSelected != null) {
			onSelected(next.category);
		}
	}

	public void SelectCategory(UpgradeCategory category) {
		ElementUpgrades3DCategory selectedPanel = Array.Find(panels, c => c.Selected);
		if (selectedPanel != null && selectedPanel.category == category) {
			return;
		}

		// The panel for the category is looked up by its category value, not taken from the
		// caller.
		ElementUpgrades3DCategory nextPanel = Array.Find(panels, c => c.category == category);

		SelectPanel(selectedPanel, nextPanel);

		if (onSelected != null) {
			onSelected(nextPanel.category);
		}
	}

	public void Hide() {
		SetAlpha(0f);
	}

	public void Show() {
		SetAlpha(1f);
	}

	/// <summary>
	/// Sets the alpha on every UIPanel found under this object, which hides or shows all the
	/// category panels together.
	/// </summary>
	private void SetAlpha(float a) {
		List<UIPanel> lst = gameObject.GetRecoursivelyAllObjectsByType<UIPanel>();

		foreach (UIPanel p in lst) {
			p.alpha = a;
		}
	}
}
