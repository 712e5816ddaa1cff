/*
 * Row holder for a history update: Int32 id, integer dialog type and number format, old and new
 * value strings.
 */
using System;
using DriveWizard.Component.Database;
using SQLite;

namespace DriveWizard.Component.Database.Data
{
	internal class VDbUpdateParameterHistory
	{
		public Int32 _id { get; set;}

		public int dialog_type { get; set;}

		public int number_format { get; set;}

		public string old_value { get; set;}

		public string new_value { get; set;}

}
}
