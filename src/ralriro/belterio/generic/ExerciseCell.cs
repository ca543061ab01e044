using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VirtualScrollView.data;

namespace ralriro.belterio.generic
{
    /// <summary>
    /// Row of the exercise browser showing an ExerciseData: its title, and its icon unless it is a
    /// section title. A click reports the row and its data to the list.
    /// </summary>
    public class ExerciseCell : MonoBehaviour, ICell
    {
        [SerializeField] private TextMeshProUGUI label;
        [SerializeField] private Image icon;
        [SerializeField] private Button button;

        Transform ICell.transform => base.transform;

        public IData data { get; private set; }

        public OnClickCell onClickCell { get; set; }

        private void Awake()
        {
            button.onClick.AddListener(() => onClickCell?.Invoke(this, data));
        }

        public void SetData(IData data)
        {
            var row = (ExerciseData)data;
            label.text = row.title;
            icon.gameObject.SetActive(!row.isTitle);
            this.data = data;
        }

        public void SetIcon(Sprite sprite)
        {
            icon.sprite = sprite;
        }
    }
}
