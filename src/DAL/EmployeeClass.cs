/*
 * Holds an employee's sign-in result, which starts as a failed login carrying the
 * invalid-credentials message.
 */
namespace pridator.DAL
{
    public class Employee
    {
        public string Name { get; set; }

        public bool IsLoggedIn { get; set; }
        public string Message { get; set; }
        public Employee()
        {
            IsLoggedIn = false;
            Message = "Invalid user id or password.";
        }
    }
}
