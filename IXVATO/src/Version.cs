/*
 * Reports the application version, read from ClickOnce deployment data when the app runs deployed.
 */
using System;
using System.Deployment.Application;

namespace IXVATO
{
    public static class Version
    {
        public static string Current()
        {
            // CurrentDeployment throws when the app is not network deployed, so this check must
            // come first; otherwise a fixed text is returned.
            if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
            {
                ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;
                return ad.CurrentVersion.ToString();
            }
            return "1.0.0.0 dbm";
        }
    }
}
