/*
 * Builds tutorial pointers from either board coordinates or UI transforms. Both overloads wrap
 * their targets as Child entries and pass them, with a parent, to the third overload, which clones
 * the manager's pointer prefab and configures it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPointerFactory
{
	/// <summary>
	/// Looked up by name on first use, then cached for later board pointers.
	/// </summary>
	private static Transform PointerOnBoardParent;

	public static ITutorialElement CreateInstance(
		ETutorialPointerDirection direction,
		List<Point2> elements,
		bool loop,
		float speed,
		float wait=0f,
		bool disableOnTouch=false
	) {
		Transform cellParent=GameObject.Find("Cells").transform;
		var childElements=new List<Child>();
		// Each board point becomes a row-major index under Cells: with a grid width of 8, point
		// (2,3) gives 2+3*8=26.
		foreach (Point2 point in elements)
			childElements.Add(new Child(cellParent, point.X+(point.Y*BaseGrid.Instance.Width)));
		if (PointerOnBoardParent==null)
			PointerOnBoardParent=GameObject.Find("GridBasePanel").transform;
		return CreateInstance(
			PointerOnBoardParent,
			direction,
			childElements,
			loop,
			speed,
			wait,
			disableOnTouch
		);
	}

	public static ITutorialElement CreateInstance(
		ETutorialPointerDirection direction,
		List<Transform> elements,
		bool loop,
		float speed,
		float wait=0f,
		bool disableOnTouch=false
	) {
		var childElements=new List<Child>();
		// UI targets are used directly, with -1 as the index.
		foreach (Transform elementTransform in elements)
			childElements.Add(new Child(elementTransform, -1));
		return CreateInstance(
			TutorialManager.Instance.Parent,
			direction,
			childElements,
			loop,
			speed,
			wait,
			disableOnTouch
		);
	}

	public static ITutorialElement CreateInstance(
		Transform parent,
		ETutorialPointerDirection direction,
		List<Child> elements,
		bool loop,
		float speed,
		float wait,
		bool disableOnTouch
	) {
		// IsEnabled is left false, so the pointer does nothing until something enables it.
		Transform pointerClone=(Transform) MonoBehaviour.Instantiate(TutorialManager.Instance.Pointer);
		pointerClone.SetParent(parent, false);
		TutorialPointer tutorialPointer=pointerClone.GetComponent<TutorialPointer>();
		tutorialPointer.Elements=elements;
		tutorialPointer.Direction=direction;
		tutorialPointer.Loop=loop;
		tutorialPointer.Speed=speed;
		tutorialPointer.Wait=wait;
		tutorialPointer.DisableOnTouch=disableOnTouch;
		return tutorialPointer;
	}
}
