/*
 * Carries login and user data as public auto-properties with no logic; Password and access_token
 * are ordinary string properties like the rest.
 */
namespace SeldaLio.Models
{
	public class LoginModel
	{
		public string UserName { get; set; }
		public string Attachment { get; set; }
		public string Approver { get; set; }
		public string PhoneNo { get; set; }
		public string BuildingName { get; set; }
		public long ID { get; set; }
		public long ApproverID { get; set; }
		public long Building { get; set; }
		public string Name { get; set; }
		public string Password { get; set; }
		public string access_token { get; set; }
		public string EmailID { get; set; }
    }
}
