// Stand-in for UniParse's ParseInstanceCollection (the reply to a query of the Parse backend).
public class ParseInstanceCollection
{
	public bool isDone;
	public string error;
	// Null until the reply arrives, and after a failed request.
	public ParseInstance[] items;
}
