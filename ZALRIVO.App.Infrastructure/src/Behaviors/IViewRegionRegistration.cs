/*
 * Lets a view expose, read-only, the name of a region meant to hold it.
 */
using Microsoft.Practices.Prism.Regions;
using System.Windows;

namespace ZALRIVO.App.Infrastructure.Behaviors
{
   public interface IViewRegionRegistration
   {
      string RegionName
      {
         get;
      }
   }
}
