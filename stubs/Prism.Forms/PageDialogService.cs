// Stand-in for Prism.Forms: the page dialog contract (the project only imports its namespace).
using System.Threading.Tasks;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);
    }
}
