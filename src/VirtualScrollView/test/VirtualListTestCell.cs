/*
 * Test cell that shows a TestData item's text in a label and keeps the item it was given.
 */
using TMPro;
using UnityEngine;
using VirtualScrollView.data;
using VirtualScrollView.test.data;

namespace VirtualScrollView.test
{
    public class VirtualListTestCell : MonoBehaviour, ICell
    {
        [SerializeField]
        private TextMeshProUGUI label;

        Transform ICell.transform => base.transform;

        public IData data { get; private set; }

        public OnClickCell onClickCell { get; set; }

        public void SetData(IData data)
        {
            // The item must be a TestData; any other IData makes the cast null and the label
            // assignment throws.
            var testData = data as TestData;
            label.text = testData.text;

            this.data = data;
        }
    }
}
