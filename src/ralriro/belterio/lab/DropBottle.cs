/*
 * Drop target bottle that shows a prompt word and holds the expected answer. Its liquid fill is
 * driven by the _Progress shader float. AnimateFill marks the bottle complete and tweens the fill
 * from 0 to 0.75 over 0.6 seconds.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ralriro.belterio.lab
{
	public class DropBottle : MonoBehaviour
	{
		private static readonly int Progress = Shader.PropertyToID("_Progress");
		public Image liquid;
		public TextMeshProUGUI prompt;
		public RectTransform targetRect;
		public bool complete;
		public string answer;
		private Material _defMaterial;
		private bool _animating;

		private void Awake()
		{
			_defMaterial = liquid.defaultMaterial;
		}

		public void Setup(string word, string answer)
		{
			SetProgress(0);
			prompt.text = word;
			this.answer = answer;
			complete = false;
		}

		public void SetProgress(float value)
		{
			liquid.material.SetFloat(Progress, value);
			// Also written to the rendering material, because the graphic can draw with a modified
			// copy rather than its own material.
			liquid.materialForRendering.SetFloat(Progress, value);
		}

		public void AnimateText()
		{
			// The _animating flag stops shake tweens from stacking; it is cleared only when the
			// running shake completes.
			if (_animating == false)
			{
				_animating = true;
				targetRect.DOShakeScale(0.5f, 1.5f, 10, 90, true).OnComplete(() => { _animating = false; });
			}
		}

		public void AnimateFill()
		{
			complete = true;
			DOVirtual.Float(0, 0.75f, 0.6f, SetProgress);
		}
	}
}
