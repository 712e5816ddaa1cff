/*
 * Row holder exposing a single public name string property.
 */
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	public class VDbColomInfo
	{
		public string name { get; set;}

}
}
