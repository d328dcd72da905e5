// Stand-in for the Fiksu SDK (install attribution): events are recorded here instead of being uploaded.
using System.Collections.Generic;

public static class Fiksu
{
	public static readonly List<string> uploadedRegistrationEvents = new List<string>();

	public static void UploadRegistrationEvent(string iUsername)
	{
		uploadedRegistrationEvents.Add(iUsername);
	}
}
