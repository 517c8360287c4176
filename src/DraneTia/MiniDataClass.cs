namespace DraneTia
{
}
