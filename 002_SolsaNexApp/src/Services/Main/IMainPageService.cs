/*
 * A service that registers named page controls and activates one by name.
 */
namespace SolsaNex.App.Services.Main
{
using System.Windows.Forms;
using Core;

public delegate void PageEventHandler(string name);

public interface IMainPageService : IService
{
/// <summary>
/// Both methods return the service, so registrations can be chained.
/// </summary>
IMainPageService RegisterPage(string name, Control control);
IMainPageService ActivatePage(string name);
event PageEventHandler PageActivated;
}
}
