/*
 * Holds a collection of Template outfits in one public list.
 */
using System.Collections.Generic;

public class TemplateLibrary{
	public List<Template> TemplateList = new List<Template>();
}
