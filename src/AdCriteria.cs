using System;
using System.Collections.Generic;

/// <summary>
/// Network-neutral ad request targeting; empty collections and unset values add nothing.
/// </summary>
public class AdCriteria
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}

	public List<string> testDevices = new List<string>();
	public List<string> keywords = new List<string>();
	public Dictionary<string, string> extras = new Dictionary<string, string>();
	public Gender? gender;
	public DateTime? birthday;
	public bool? tagForChildDirectedTreatment;
}
