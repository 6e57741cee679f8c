/*
 * Removes the currently selected SMS template through the templates service and does nothing when
 * none is selected; the Id constant also serves as the command's Name.
 */
using System;
using System.Collections.Generic;
using SolsaNex.Core.Services.Commands;
using SolsaNex.App.Services.Main;

using System.Drawing;
using SolsaNex.App.Properties;

namespace SolsaNex.App.Commands.Main
{
    public class DeleteSmsTemplateCommand : ICommand
    {
        public const string Id = "DeleteSmsTemplate";

        public Image Icon
        {
            get { return Resource.Project; }
        }

        public string Name
        {
            get { return Id; }
        }

        public string Text
        {
            get { return "Удалить"; }
        }

        public void Execute(SolsaNex.Core.IServiceProvider provider)
        {
            var templates = provider.Get<ISmsTemplatesService>();
            // Current is read twice, so the template that passed the null check is the one handed
            // to Remove.
            if (templates.Current != null)
                templates.Remove(templates.Current);
        }

    }
}
