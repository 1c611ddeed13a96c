/// <summary>
/// Options for the next consume request. s_auto_subtract is read once by the next consumer that
/// starts (and then set back to true), so PlayInstruction can turn off the local subtraction of a
/// single request without changing the ones after it.
/// </summary>
public static class ResourceConsumeOption
{
	public static bool s_auto_subtract = true;
}
