using System.Collections.Generic;

// The definitions that PlaceExternalObjects builds from the scenario's external objects, by name.
public class ExternalObjectSet {
	public Dictionary<string, ObjectDef> ObjectList;
	public Dictionary<string, Grouping> GroupingList;
}
