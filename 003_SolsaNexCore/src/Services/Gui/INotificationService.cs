/*
 * Service for notification, warning and error messages; the timeout defaults to 4000 when omitted.
 */
using System;

namespace SolsaNex.Core.Services.Gui {
    public interface INotificationService : IService {
        void Notify(String message, int timeout = 4000);
        void Warning(String message, int timeout = 4000);
        void Error(String message, int timeout = 4000);
    }
}
