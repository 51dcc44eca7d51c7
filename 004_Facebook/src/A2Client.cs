// LogOutDialog names this namespace; nothing in it is used.
namespace A2Client
{
}
