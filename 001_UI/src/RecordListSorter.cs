using System.Collections;

// Orders the local high-score records (RecordTemplate) from the highest score down
public class RecordListSorter : IComparer
{
	public int Compare(object x, object y)
	{
		RecordTemplate a = (RecordTemplate)x;
		RecordTemplate b = (RecordTemplate)y;
		return b.score.CompareTo(a.score);
	}
}
