/*
 * Plain string properties for one list entry: ChildId, ChildName and child.
 */
namespace BubbleTea.Model
{
	public class ListModel
    {
        public string ChildId { get; set; }
        public string ChildName { get; set; }
        public string child { get; set; }
    }
}
