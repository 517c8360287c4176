/*
 * Holds login and registration fields for an account, filled by one of three constructors, and
 * renders itself as JSON through Newtonsoft.Json in ToString.
 */
using Newtonsoft.Json;

public class User
{
    public string userName;
    public string password;

    public string first_name;
    public string last_name;
    public string address;
    public string school_name;
    public string email;
    public string grade_id;

    public User(string userName, string password)
    {
        this.userName = userName;
        this.password = password;
    }

    /// <summary>
    /// Chains to the two-argument constructor for the credentials, then sets the profile fields.
    /// </summary>
    public User(string userName, string password, string first_name, string last_name, string address, string school_name, string email, string grade_id) : this(userName, password)
    {
        this.first_name = first_name;
        this.last_name = last_name;
        this.address = address;
        this.school_name = school_name;
        this.email = email;
        this.grade_id = grade_id;
    }

    public User()
    {
    }

    /// <summary>
    /// Serializes the public fields with the default Newtonsoft.Json settings.
    /// </summary>
    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
