// Namespaces that the app imports without using a type of them
namespace QuickSizeBO.CommandPattern
{
}
