using System;
using System.Collections.Generic;

/// <summary>
/// One list of lock items.
/// </summary>
[Serializable]
public class ListOfList
{
    public List<ListItem> listItems = new List<ListItem>();
}
