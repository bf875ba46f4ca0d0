using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// A context class that is disabled by default. Used by FancyScrollView / FancyScrollViewCell with likely no context definition needed.
    /// </summary>
    public sealed class FancyScrollViewNullContext
    {
        // stub class to enable easy dropping in of FancyScrollView without need to define TContext
        public FancyScrollViewNullContext() {}
    }

    /// <summary>
    /// A FancyScrollView without a context. 
    /// </summary>
    public class FancyScrollView<TData> : FancyScrollView<TData, FancyScrollViewNullContext>
    {
    }

    /// <summary>
    /// FancyScrollViewCell without the need for a context
    /// </summary>
    public class FancyScrollViewCell<TData> : FancyScrollViewCell<TData, FancyScrollViewNullContext>
    {
    }

    /// <summary>
    /// Cell functionality for FancyScrollView's. Cells are generated as needed based on the current scroll position of the
    /// list with the Setup being initiated by the FancyScrollView
    /// </summary>
    /// <remarks>
    /// The logic here is not different from the original Google logic (or a recyclelist approach) however for modularisation 
    /// purposes and code legibility I have allowed the generation of cells to be passed in as a prefab instead of relying 
    /// solely on pre-existing cells. This code should (have) be(en) implemented so that it is the base Cell class that implements
    /// lerping overshoot and scrolling orientation logic, leaving the FancyScrollView to deal only with the setup, moving and 
    /// tracking of each cell.
    /// </remarks>
    public class FancyScrollViewCell<TData, TContext> : MonoBehaviour where TContext : class
    {
        /// <summary>
        /// The cell's index number on the internal list
        /// </summary>
        /// <remarks>This value is set on setup using FancyScrollView.SetupCells()</remarks>
        public int DataIndex { get; set; }


        /// <summary>
        /// Called every time a cell is created and generated on the list. Used to store a reference to any central context
        /// that you decide to use. 
        /// </summary>
        public virtual void SetContext(TContext context)
        {

        }


        /// <summary>
        /// Called every time a cell is created and generated on the list. This method specify how the TData object setup for the cell level.
        /// 
        /// Typically you will access the ScrollViewCell containing your tempalte and setup each field based on the values of the itemData coming in
        /// </summary>
        public virtual void UpdateContent(TData itemData)
        {

        }

        /// <summary>
        /// Called every frame the cell is on the screen. Use this method to specify rotations, animations etc that occur during scroll calculations and positioning.
        /// The view post scroll is scaled between 1 and -1 and specified by the 'position' variable
        /// </summary>
        public virtual void UpdatePosition(float position)
        {

        }

        /// <summary>
        /// Makes the cell object enabled or disabled. Enabled cells are visible and counted, disable cells are hidden and ignored by the main
        /// hiding code. If you set this without settting FancyScrollView.LoopScroll FancyScrollView.SetupCells will return an error 
        /// indicating a lack of counable cells.
        /// </summary>
        public virtual void SetVisible(bool visible)
        {
            // enable the cell object if set visible, otherwise disable it 
            // ----------------------------------------------------------------------
            // note that if you do not enable / disable a cell's visibility during scroll 
            // and have LoopScroll active, FancyScrollView.SetupCells will throw an error
            // stating that the list can't be looped on itself.
            gameObject.SetActive(visible);
        }
    }
}
