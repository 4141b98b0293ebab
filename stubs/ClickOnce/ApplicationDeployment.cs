// Stand-in for ClickOnce's System.Deployment.Application (Windows only; Mono's System.Deployment is empty).
// The deployment is a ClickOnce deployment manifest (.application) named by the environment variable
// CLICKONCE_DEPLOYMENT; unset, the program is not network deployed. The installed version is the entry
// assembly's version until Update installs the manifest's version, which a small state file keeps.
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        public const string ManifestVariable = "CLICKONCE_DEPLOYMENT";

        readonly string _ManifestPath;

        ApplicationDeployment(string manifestPath)
        {
            _ManifestPath = manifestPath;
        }

        public static bool IsNetworkDeployed
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(ManifestVariable)); }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get
            {
                if (!IsNetworkDeployed)
                    throw new InvalidDeploymentException("Application identity is not set.");
                return new ApplicationDeployment(Environment.GetEnvironmentVariable(ManifestVariable));
            }
        }

        /// <summary>
        /// The version installed by the last Update, else the entry assembly's version.
        /// </summary>
        public Version CurrentVersion
        {
            get
            {
                if (File.Exists(StatePath))
                    return new Version(File.ReadAllText(StatePath).Trim());
                Assembly entry = Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly();
                return entry.GetName().Version;
            }
        }

        string StatePath
        {
            get { return _ManifestPath + ".installed"; }
        }

        public UpdateCheckInfo CheckForDetailedUpdate()
        {
            Version available, minimum;
            ReadManifest(out available, out minimum);
            Version current = CurrentVersion;
            bool updateAvailable = available > current;
            bool required = minimum != null && minimum > current;
            return new UpdateCheckInfo(updateAvailable, available, required, minimum);
        }

        /// <summary>
        /// This stub only writes the manifest's version to the state file and fetches no
        /// application files, unlike ClickOnce, whose Update downloads and installs the newer
        /// version.
        /// </summary>
        public bool Update()
        {
            Version available, minimum;
            ReadManifest(out available, out minimum);
            if (available <= CurrentVersion)
                return false;
            File.WriteAllText(StatePath, available.ToString());
            return true;
        }

        /// <summary>
        /// Reads assemblyIdentity/@version and deployment/@minimumRequiredVersion of the manifest.
        /// </summary>
        void ReadManifest(out Version available, out Version minimum)
        {
            XDocument manifest;
            try
            {
                manifest = XDocument.Load(_ManifestPath);
            }
            catch (Exception ex)
            {
                throw new DeploymentDownloadException("Downloading " + _ManifestPath + " did not succeed.", ex);
            }

            available = null;
            minimum = null;
            foreach (XElement element in manifest.Root.Elements())
            {
                if (element.Name.LocalName == "assemblyIdentity" && element.Attribute("version") != null)
                    available = new Version(element.Attribute("version").Value);
                if (element.Name.LocalName == "deployment" && element.Attribute("minimumRequiredVersion") != null)
                    minimum = new Version(element.Attribute("minimumRequiredVersion").Value);
            }
            if (available == null)
                throw new InvalidDeploymentException("The deployment manifest has no assemblyIdentity version.");
        }
    }

    /// <summary>
    /// Unlike ClickOnce's UpdateCheckInfo, this stub has no UpdateSizeBytes property.
    /// </summary>
    public class UpdateCheckInfo
    {
        internal UpdateCheckInfo(bool updateAvailable, Version availableVersion, bool isUpdateRequired, Version minimumRequiredVersion)
        {
            UpdateAvailable = updateAvailable;
            AvailableVersion = availableVersion;
            IsUpdateRequired = isUpdateRequired;
            MinimumRequiredVersion = minimumRequiredVersion;
        }

        public bool UpdateAvailable { get; private set; }
        public Version AvailableVersion { get; private set; }
        public bool IsUpdateRequired { get; private set; }
        public Version MinimumRequiredVersion { get; private set; }
    }

    public class DeploymentDownloadException : Exception
    {
        public DeploymentDownloadException(string message, Exception inner) : base(message, inner) { }
    }

    public class InvalidDeploymentException : Exception
    {
        public InvalidDeploymentException(string message) : base(message) { }
    }
}
