/*
 * Build environments, from local build to production; sent as BuildEnvironment in login analytics.
 */
namespace Installers
{
	public enum Environment
	{
		LocalBuild,
		Develop,
		Stage,
		Prod
	}
}
