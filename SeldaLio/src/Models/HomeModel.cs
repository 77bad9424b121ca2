/*
 * A property bag with no logic that holds user and building identifiers, credential and token
 * strings, sign-in and sign-out data, and a few display flags.
 */
using System;

namespace SeldaLio.Models
{
	public class HomeModel
    {
		public long Type { get; set; }
		public long BuildingID { get; set; }
		public long StaffID { get; set; }
		public long ID { get; set; }
		public string access_token { get; set; }
		public string Building { get; set; }
		public string PhotoUrl { get; set; }
		public string Name { get; set; }
		public string EmailID { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }

		public string Floor { get; set; }
		public string Project { get; set; }
		public DateTime Date { get; set; }
		public string NoOfHrstext { get; set; }
		public string Task { get; set; }
		public string Comments { get; set; }

		/// <summary>
		/// ImageVis is a string, while ButtonVis and the flags below are bool, so it cannot be
		/// assigned a bool directly.
		/// </summary>
		public string ImageVis { get; set; }
		public bool ButtonVis { get; set; }
		public long? UserID { get; set; }
		/// <summary>
		/// SigninDate and SignoutDate are nullable and start as null. SingaporeDate and
		/// SingaporeTime are plain DateTime values and read as DateTime.MinValue when unset.
		/// </summary>
		public DateTime? SigninDate { get; set; }
		public DateTime? SignoutDate { get; set; }
		public DateTime SingaporeDate { get; set; }
		public DateTime SingaporeTime { get; set; }
		public string SigninLocation { get; set; }
		public string SignoutLocation { get; set; }
		public long? StatusID { get; set; }

		public bool punchinVis { get; set; }
		public bool POutVis { get; set; }
		

	}
}
