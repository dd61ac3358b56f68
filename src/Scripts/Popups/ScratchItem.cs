/*
 * Treats two scratch items as equal when both their type and their id match, and builds the hash
 * from those same two fields so the two methods agree.
 */
using UnityEngine;

public class ScratchItem : MonoBehaviour
{
	public SCRATCH_TYPE type;
	public string id;
	
	public SCRATCH_TYPE getType()
	{
		return type;
	}
	
	public string getId()
	{
		return id;
	}
	
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		
		ScratchItem sci = (ScratchItem)obj;
		return (this.type == sci.type && this.id == sci.id);
	}
	
	public override int GetHashCode()
	{
		return type.GetHashCode() ^ id.GetHashCode();
	}
}
