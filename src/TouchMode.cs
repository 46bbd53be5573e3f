/// <summary>
/// How many touches a tool needs. SUPERSTRICT (the default) needs one touch per cloud point;
/// RELAXED also accepts one touch fewer.
/// </summary>
public enum TouchMode
{
	SUPERSTRICT,
	RELAXED
}
