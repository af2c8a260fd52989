namespace Clone.Core.App.Account
{
}
