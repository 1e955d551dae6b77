/**
 * This class is used to read the configuration of a given
 * key on a given feature from the build_configuration.xml in
 * the Resources folder.
 * 
 * It is not mandatory for all features to be present on the XML document,
 * as the idea is to prevent ifdef xml sections for each platform.
 * The XML defines the relation between things.
 * 
 * E.G.: 
 * ====================
 * 
 *  <TargetPlatform id="some_platform>
        <Build type="some_build_type">
            <BuildFeature id="awesome_feature">
                <BuildFeatureInfo key="log_to_file" value="true"/>
                <BuildFeatureInfo key="log_path" value="awesome_folder"/>
                <BuildFeatureInfo key="log_file_name" value="awesome_file1.txt"/>
            </BuildFeature>
        </Build>
        <Build type="some_other_build_type">
            <BuildFeature id="not_so_awesome_feature">
                <BuildFeatureInfo key="log_to_file" value="false"/>
                <BuildFeatureInfo key="log_path" value="ok_folder"/>
                <BuildFeatureInfo key="log_file_name" value="ok_file2.txt"/>
            </BuildFeature>
        </Build>
 *  </TargetPlatform>
 * 
 * In this snippet we have a <BuildFeature> element nested on the element for the target
 * platform ("some_platform") and nested on the element for the build type ("some_build_type"). So
 * this specific "awesome_feature" <BuildFeature> will only be defined on the "some_build_type" for the "some_platform"
 * platform - which is basicaly a definition for things to go weird on other combinations.
 * 
*/
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Reads per-platform feature settings from the XML resource through a root loaded on first use.
/// Each lookup goes platform, build type, feature, then key.
/// </summary>
public class BuildConfigurationReader 
{
	#region Constants

	/// <summary>
	/// This is a Resources.Load path: relative to a Resources folder and without the file
	/// extension.
	/// </summary>
	private const string BUILD_CONFIGURATION_XML_PATH                       = "Xmls/Build_configuration";
	
	// Nodes and its attributes
	private const string ROOT_NODE											= "BuildConfig";
	private const string TARGET_PLATFORM_NODE								= "TargetPlatform";
	private const string TARGET_PLATFORM_ID_ATTRIBUTE						= "id";
	private const string BUILD_TYPE_NODE									= "Build";
	private const string BUILD_TYPE_ID_ATTRIBUTE							= "type";
	private const string BUILD_FEATURE_NODE									= "BuildFeature";
	private const string BUILD_FEATURE_ID_ATTRIBUTE							= "id";
	private const string BUILD_FEATURE_CONFIG_NODE							= "BuildFeatureInfo";
	private const string BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE					= "key";
	private const string BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE				= "value";
	
	#endregion
	
	
	#region Fields

	private BELVONIATag _rootTag;
	
	#endregion
		
	#region Singleton boilerplate
	/// <summary>
	/// Private, so Instance is the only way to get a reader.
	/// </summary>
	private BuildConfigurationReader(){}
	
	/// <summary>
	/// Singleton instance of the builder condiguration reader
	/// </summary>
	/// <value>The instance.</value>
	public static  BuildConfigurationReader Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = new BuildConfigurationReader();
			}
			return _instance;
		}
	}
	private static BuildConfigurationReader _instance;
	#endregion
	
	#region Properites

	private BELVONIATag RootTag
	{
		get
		{
			if( _rootTag == null)
			{	
				// Loaded and parsed once; every later read uses the cached root. The top element
				// must be named "BuildConfig".
				TextAsset _textAsset = Resources.Load( BUILD_CONFIGURATION_XML_PATH ) as TextAsset;
				FPLXML _xml = new FPLXML(_textAsset);
				_rootTag = _xml.Children[ROOT_NODE];
			}
			return _rootTag;
		}
	}
	#endregion
	
	#region Methods - Public

	
	/// <summary>
	/// Reads the configuration for the given feature and key
	/// Assuming that the value being searched is a string on the XML.
	/// </summary>
	/// <returns>The a_stringconfiguration.</returns>
	/// <param name="pFeatureId">P feature identifier.</param>
	/// <param name="pConfigKey">P config key.</param>
	public string ReadStringConfiguration( string pFeatureId, string pConfigKey )
	{		
		BELVONIATag _configTag = FindTagForConfiguration( pFeatureId, pConfigKey );
		
		// A miss returns an empty tag instead of null, so this key comparison is what detects a
		// missing setting. The read still goes ahead with null as the fallback value.
		if( _configTag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}
		
		return _configTag.GetStringAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, null );
	}
	
	/// <summary>
	/// Reads the configuration for the given feature and key.
	/// Assuming that the value being searched is a integer on the XML
	/// </summary>
	/// <returns>The a_intconfiguration.</returns>
	/// <param name="pFeatureId">P feature identifier.</param>
	/// <param name="pConfigKey">P config key.</param>
	public int ReadIntConfiguration( string pFeatureId, string pConfigKey )
	{
		
		BELVONIATag _configTag = FindTagForConfiguration( pFeatureId, pConfigKey );
		
		if( _configTag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}
		
		// 0 is passed as the fallback for a missing value.
		return _configTag.GetIntAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, 0 );
	}
	
	/// <summary>
	/// Reads the configuration for the given feature and key.
	/// Assuming that the value being searched is a float on the XML
	/// </summary>
	/// <returns>The a_floatconfiguration.</returns>
	/// <param name="pFeatureId">P feature identifier.</param>
	/// <param name="pConfigKey">P config key.</param>
	public float ReadFloatConfiguration( string pFeatureId, string pConfigKey )
	{		
		BELVONIATag _configTag = FindTagForConfiguration( pFeatureId, pConfigKey );
		
		if( _configTag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}
		
		// 0f is passed as the fallback for a missing value.
		return _configTag.GetFloatAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, 0f );
	}
	
	/// <summary>
	/// Reads the configuration for the given feature and key.
	/// The boolean value is stored in the XML as a string.
	/// </summary>
	/// <returns>The b_boolconfiguration.</returns>
	/// <param name="pFeatureId">P feature identifier.</param>
	/// <param name="pConfigKey">P config key.</param>
	public bool ReadBoolConfiguration( string pFeatureId, string pConfigKey )
	{		
		BELVONIATag _configTag = FindTagForConfiguration( pFeatureId, pConfigKey );
		
		if( _configTag.GetStringAttribute( BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, string.Empty ) != pConfigKey )
		{
			Debug.LogError( "Couldn't find " + pConfigKey + " configuration for the feature: " + pFeatureId );
		}
		
		// Only the exact, case-sensitive text "true" gives true. "false" is the fallback when the
		// value is absent.
		return _configTag.GetStringAttribute( BUILD_FEATURE_CONFIG_VALUE_ATTRIBUTE, "false" ) == "true";
	}
	
	#endregion
	
	#region Methods - Private

	/// <summary>
	/// Finds the tag for specific configuration.
	/// </summary>
	/// <returns>The tag for configuration.</returns>
	/// <param name="pFeatureId">Property identifier.</param>
	/// <param name="pConfigKey">Property key.</param>
	private BELVONIATag FindTagForConfiguration( string pFeatureId, string pConfigKey )
	{
		// Platform and build type come from BuildDefinitions, so a feature listed only under
		// another platform or build type counts as missing here. A miss at any level passes an
		// empty tag down to the next search, and each miss logs its own warning.
		BELVONIATag _targetPlatformTag = FindTargetPlatformTag( BuildDefinitions.IdForCurrentTargetPlatform );
		BELVONIATag _buildTypeTag =  FindBuildTypeTag( _targetPlatformTag, BuildDefinitions.IdForCurrentBuildType );
		BELVONIATag _buildFeatureTag = FindBuildFeatureTag( _buildTypeTag, pFeatureId );
		return FindBuildFeatureConfigTag( _buildFeatureTag, pConfigKey );
	}
	
	/// <summary>
	/// Returns the BELVONIATag object that represents the given target platform.
	/// </summary>
	/// <returns>The target platform tag.</returns>
	/// <param name="pTargetPlatformId">P target platform identifier.</param>
	private BELVONIATag FindTargetPlatformTag( string pTargetPlatformId )
	{		
		return FindChildWithKeyValuePair( RootTag, TARGET_PLATFORM_NODE, TARGET_PLATFORM_ID_ATTRIBUTE, pTargetPlatformId );		
	}
	
	
	/// <summary>
	/// Finds the build type tag with a given build type.
	/// </summary>
	/// <returns>The build type tag.</returns>
	/// <param name="pBuildTypeId">P build type identifier.</param>
	private BELVONIATag FindBuildTypeTag( BELVONIATag pParentTag, string pBuildTypeId )
	{
		
		return FindChildWithKeyValuePair( pParentTag, BUILD_TYPE_NODE, BUILD_TYPE_ID_ATTRIBUTE, pBuildTypeId );		
	}
	
	/// <summary>
	/// Finds the build feature tag with a given build feature ID.
	/// </summary>
	/// <returns>The build feature tag.</returns>
	/// <param name="pParentTag">P parent tag.</param>
	/// <param name="pBuildFeatureId">P build feature identifier.</param>
	private BELVONIATag FindBuildFeatureTag( BELVONIATag pParentTag, string pBuildFeatureId )
	{
		return FindChildWithKeyValuePair( pParentTag, BUILD_FEATURE_NODE, BUILD_FEATURE_ID_ATTRIBUTE, pBuildFeatureId );
	}
	
	/// <summary>
	/// Finds the build feature config tag with a given configuration key pair
	/// </summary>
	/// <returns>The build feature config tag.</returns>
	/// <param name="pParentTag">P parent tag.</param>
	/// <param name="pKey">P key.</param>
	private BELVONIATag FindBuildFeatureConfigTag( BELVONIATag pParentTag, string pKey )
	{		
		return FindChildWithKeyValuePair( pParentTag, BUILD_FEATURE_CONFIG_NODE, BUILD_FEATURE_CONFIG_KEY_ATTRIBUTE, pKey );
	}
	
	/// <summary>
	/// Returns the BELVONIATag with the given node id and attribute key value pair
	/// </summary>
	/// <returns>The BELVONIATag that matches the parameters</returns>
	/// <param name="pParent">Parent BELVONIATag.</param>
	/// <param name="pChildId">Child identifier.</param>
	/// <param name="pKey">Key.</param>
	/// <param name="pValue">Value.</param>
	/// <param name="pReturnNullOnMiss">Flag to indicate if we should return null instead of an empty BELVONIATag when nothing is found.</param>
	private BELVONIATag FindChildWithKeyValuePair( BELVONIATag pParent, string pChildId, string pKey, string pValue, bool pReturnNullOnMiss = false )
	{
		// Children are grouped by node name; a name with no children gives no candidates.
		List< BELVONIATag > _tags = pParent.ChildrenList.ContainsKey( pChildId ) ? pParent.ChildrenList[pChildId] : null;
		
		BELVONIATag _result = null;
		if( _tags != null)
		{
			// When several siblings share the same attribute value, the first match wins.
			_result = _tags.Find( x => x.GetStringAttribute( pKey, string.Empty ) == pValue );
		}	
		
		if( _result == null )
		{
			Debug.LogWarning( "Couldn't find child tag: " + pChildId + " with pair: ( " + pKey + ", " + pValue + " ) " );
		}
		
		// No caller here passes pReturnNullOnMiss, so the lookup chain always receives a tag,
		// never null.
		return _result == null && !pReturnNullOnMiss ? new BELVONIATag() : _result;
	}
	
	#endregion
}
