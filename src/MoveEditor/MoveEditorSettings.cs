/*
 * Holds move-editor preferences: whether names are shown, whether the system is kept, the
 * formation and play-style dropdown indexes, and the last edited move. The constructor defaults to
 * true, true, 0 and 0 and leaves LastEditMove null.
 */
namespace MoveEditor
{
    using Enums.Tactics;
    public class MoveEditorSettings
    {
        public bool ShowNames;
        public bool KeepSystem;
        public int PlayStyleDropdownIndex;
        public int FormationDropdownIndex;
        public MoveEditorSerializer.Move LastEditMove;

        public MoveEditorSettings(bool ShowNames = true, bool KeepSystem = true, int FormationDropdownIndex = 0, int PlayStyleDropdownIndex = 0)
        {
            this.ShowNames = ShowNames;
            this.KeepSystem = KeepSystem;
            this.FormationDropdownIndex = FormationDropdownIndex;
            this.PlayStyleDropdownIndex = PlayStyleDropdownIndex;
        }
    }
}
