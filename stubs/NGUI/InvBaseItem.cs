// Stand-in for NGUI's inventory example class InvBaseItem: the description of an item kind kept in an
// InvDatabase (its id, name and the range of levels it comes in).
using System;

[Serializable]
public class InvBaseItem
{
    public int id;
    public string name;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}
