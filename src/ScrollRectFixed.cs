/*
 * A ScrollRect that pins both scrollbar handles to 20% of the track after each base LateUpdate and
 * Rebuild, which otherwise resize them from the content.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectFixed : ScrollRect
{
	protected override void LateUpdate()
	{
		base.LateUpdate();
				
		if (verticalScrollbar) verticalScrollbar.size = 0.2f;
		if (horizontalScrollbar) horizontalScrollbar.size = 0.2f;
	}

	public override void Rebuild(CanvasUpdate executing)
	{
		base.Rebuild(executing);
		
		if (verticalScrollbar) verticalScrollbar.size = 0.2f;
		if (horizontalScrollbar) horizontalScrollbar.size = 0.2f;
	}
}
