/*
 * Wraps a window behind an interface: callers set its content, owner and style, then call Show or
 * Close, and hear of closing through the Closed event.
 */
using System;
using System.Windows;

namespace ZALRIVO.App.Infrastructure.Behaviors
{
    public interface IWindow
    {
        event EventHandler Closed;

        object Content { get; set; }

        object Owner { get; set; }

        Style Style { get; set; }

        void Show();

        void Close();
    }
}
