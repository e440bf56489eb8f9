// Stand-in for NGUI 2 UITable: the callers only set repositionNow; the children are laid out as the grid does.
public class UITable : UIGrid
{
}
