/*
 * Scales a UI element once at startup so that its height, or else its width, fills a percentage of
 * its parent's rect. It then shifts the element by percentages of the parent's size. All of the
 * work happens in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicRectTransfom : MonoBehaviour {

	public bool heightAlign = true;
	public float fillAmount = 100f;	//% of maximyum size
	public float moveXpercent;
	public float moveYpercent;
	public bool weithAligh;

	private RectTransform parent;
	private RectTransform child;
	private float eps = 0.00001f;

	void Start() {
		parent = transform.parent.GetComponent<RectTransform>();
		child = GetComponent<RectTransform>();
		float targetScale = child.localScale.x;

		if(heightAlign) {
			// Example: parent height 1080, child height 540 and fillAmount 50 give 2 × 0.5 = 1.
			// Height alignment wins when both flags are set.
			targetScale = parent.rect.height / child.rect.height;
			targetScale *= fillAmount / 100f;	// 100f - 100% of viewpot size

			child.localScale = new Vector3(targetScale, targetScale, 0);
		} else if(weithAligh) {
			targetScale = parent.rect.width / child.rect.width;
			targetScale *= fillAmount / 100f;	// 100f - 100% of viewpot size

			child.localScale = new Vector3(targetScale, targetScale, 0);
		}

		if(Mathf.Abs(moveXpercent) > eps) {	// moveXpercent != 0
			Move("X", moveXpercent);
		}

		if(Mathf.Abs(moveYpercent) > eps) { // moveYpercent != 0
			Move("Y", moveYpercent);
		}
	}

	private void Move(string axis, float moveAmount) {
		Vector3 direction = Vector3.zero;
		float aspect = 0;

		switch(axis) {
			case "X":
				direction = Vector3.right;
				// Dividing by 200 makes 100 percent a shift of half the parent's width. For
				// example, width 800 and 50 percent move the element 200 units.
				aspect = parent.rect.width / 200;
				break;
			case "Y":
				direction = Vector3.up;
				aspect = parent.rect.height / 200;
				break;
		}

		child.localPosition += direction * moveAmount * aspect;
	}
}
