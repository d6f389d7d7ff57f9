namespace BubbleTea.Model
{
	public class ListModel
    {
        public string ChildCount { get; set; }
        public string ChaildName { get; set; }
        public string child { get; set; }
    }
}
