/*
 * Backs the lines page, whose list shows Lines. Lines is filled by a download, from the lines App
 * already holds, or as a filtered subset of those. A download also stores its result in App.Lines,
 * so other pages and later filters see it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalteVan.Models;
using RalteVan.Services;

namespace RalteVan.ViewModels
{
    public class LinesViewModel : BaseViewModel
    {
        List<Line> lines = new List<Line>();

        public LinesViewModel(App app) : base(app)
        {
        }

        public List<Line> Lines
        {
            get { return lines; }
            set { SetProperty(ref lines, value); }
        }

        public async Task GetLinesFromService(string url)
        {
            IsBusy = true;
            try
            {
                app.Lines = await WebService.GetLines(url);
                Lines = app.Lines;
            }
            catch (Exception)
            {
                await ShowConnectionError();
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void GetLinesFromApp()
        {
            Lines = app.Lines;
        }

        public void FilterLines(string text)
        {
            // The match ignores case and may fall anywhere in the description: "ab" finds "Lab 2";
            // an empty or null text shows all lines.
            Lines = string.IsNullOrEmpty(text)
                ? app.Lines
                : app.Lines.Where(line => line.LinhaDescricao.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }
    }
}
