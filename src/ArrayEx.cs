/// <summary>
/// Array helpers.
/// </summary>
public static class ArrayEx
{
	/// <summary>
	/// Stores value at index, growing the array when it is short; with keepOld a filled slot stays.
	/// </summary>
	public static void Set<T>(ref T[] array, int index, T value, bool keepOld)
	{
		if(array == null || array.Length <= index)
			System.Array.Resize(ref array, index + 1);
		if(keepOld && array[index] != null)
			return;
		array[index] = value;
	}
}
