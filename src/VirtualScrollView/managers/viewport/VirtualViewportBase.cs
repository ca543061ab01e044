namespace VirtualScrollView.managers.viewport
{
    /// <summary>
    /// Base of the direction-specific viewports (file named apart from VirtualViewport.cs, which holds
    /// the interface): every scroll of the list reports the range of item indices in view.
    /// </summary>
    public abstract class VirtualViewport : IVirtualViewport
    {
        protected VirtualList list;
        protected float viewportSize, cellSize, contentSize;
        protected int currentTotalItems;

        public ChangeIndex onChangeIndex { get; set; }

        protected VirtualViewport(VirtualList list)
        {
            this.list = list;
            list.onValueChanged.AddListener(_ => OnScrollContent());
        }

        public abstract void InitContent(int totalItems);

        protected abstract void OnScrollContent();
    }
}
