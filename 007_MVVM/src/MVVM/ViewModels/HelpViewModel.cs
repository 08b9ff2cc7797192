/*
 * Exposes a help link and a close command, both forwarding to a HelpModel created in the
 * constructor.
 */
using MVVM.Models;
using System.Windows.Input;

namespace MVVM.ViewModels
{
    public class HelpViewModel
    {
        public HelpModel _model;

        public HelpViewModel()
        {
            _model = new HelpModel();

        }

        public string HelpHyperLink
        {
            get
            {
                return _model.HelpHyperLink;
            }

            set
            {
                _model.HelpHyperLink = value;
            }
        }

        private ICommand _closeCommand;
        /// <summary>
        /// Each read builds a fresh command that calls CloseWindow on the model. The parameter is
        /// ignored.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                _closeCommand = new Helpers.RelayCommand<object>(x =>
                {
                    _model.CloseWindow();
                });
                return _closeCommand;
            }
        }


    }
}
