using UnityEngine;

// Drags its own transform (and so its children, the rows placed downwards from it) up and down.
// The list can be scrolled from its starting position down to its lowest child.
public class VerticalScroller : MonoBehaviour
{
	private const float MOVE_THRESHOLD = 10f; // pixels before a touch counts as a drag

	public float initialPosY = 0f;    // how far the list is scrolled when it appears
	public float visibleHeight = 0f;  // height of the visible area, in local units

	private float topPosY;
	private bool positioned = false;
	private bool stopped = false;
	private bool dragging = false;
	private bool moved = false;

	private Camera cam;
	private float touchDistance;
	private float touchStartPxY;
	private float touchStartY;
	private Vector3 startPos;

	void Awake()
	{
		topPosY = transform.localPosition.y;
	}

	void Start()
	{
		cam = Utils.getCamera("HudCam");
	}

	void Update()
	{
		// the owner may set initialPosY in its own Start, so it is applied on the first frame
		if(!positioned)
		{
			positioned = true;
			setPosY(topPosY + initialPosY);
		}

		if(stopped || cam == null)
		{
			return;
		}

		CursorUtils.HitState state = CursorUtils.hitState();
		if(state == CursorUtils.HitState.Down)
		{
			dragging = true;
			moved = false;
			touchDistance = CursorUtils.distanceFromCam(gameObject, cam);
			touchStartPxY = CursorUtils.cursorPositionPx().y;
			touchStartY = CursorUtils.cursorPosition3D(touchDistance, cam).y;
			startPos = transform.position;
		}
		else if(state == CursorUtils.HitState.DownNoChange && dragging)
		{
			if(!moved && Mathf.Abs(CursorUtils.cursorPositionPx().y - touchStartPxY) > MOVE_THRESHOLD)
			{
				moved = true;
			}

			if(moved)
			{
				float deltaY = CursorUtils.cursorPosition3D(touchDistance, cam).y - touchStartY;
				transform.position = new Vector3(startPos.x, startPos.y + deltaY, startPos.z);
				setPosY(transform.localPosition.y);
			}
		}
		else
		{
			dragging = false;
		}
	}

	private void setPosY(float y)
	{
		float contentHeight = 0f;
		foreach(Transform child in transform)
		{
			contentHeight = Mathf.Max(contentHeight, -child.localPosition.y * transform.localScale.y);
		}
		float bottomPosY = topPosY + Mathf.Max(0f, contentHeight - visibleHeight);

		Vector3 pos = transform.localPosition;
		pos.y = Mathf.Clamp(y, topPosY, bottomPosY);
		transform.localPosition = pos;
	}

	// true stops scrolling (e.g. while another popup is over the list), false allows it again
	public void stopIt(bool status)
	{
		if(status)
		{
			dragging = false;
		}
		stopped = status;
	}

	// whether the current (or just ended) touch dragged the list: a tap that was a drag is ignored
	public bool isMoved()
	{
		return moved;
	}
}
