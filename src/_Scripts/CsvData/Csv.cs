/*
 * Loads every game configuration table from text assets under Resources/data when an instance is
 * built, and keeps each table in a dictionary keyed by the row's first column, so every later
 * lookup is in memory. Each table has three parts: a readonly dictionary, a private loader that
 * parses the asset row by row into new records, and a public Get method with a KeysOf accessor.
 * Only the constructor calls the loaders. An exception in any loader escapes the constructor, so
 * no partly loaded instance is ever returned.
 */
using _Scripts.CsvDataUtil;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace _Scripts.CsvData
{
	/// <summary>
	/// Holds every table in memory for the life of the instance. The assets are read once, so any
	/// edits to them are seen only by a new instance.
	/// </summary>
	public class Csv
	{
		/// <summary>
		/// Each dictionary maps the value in a table's first column to its parsed row. Readonly
		/// fixes the reference, and the contents are written only by the loaders during
		/// construction.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<int,BasicBall> _BasicBall			= new System.Collections.Generic.Dictionary<int, BasicBall>();
		private readonly System.Collections.Generic.Dictionary<int,BasicRole> _BasicRole			= new System.Collections.Generic.Dictionary<int, BasicRole>();
		private readonly System.Collections.Generic.Dictionary<int,BasicScene> _BasicScene			= new System.Collections.Generic.Dictionary<int, BasicScene>();
		private readonly System.Collections.Generic.Dictionary<int,Dial> _Dial						= new System.Collections.Generic.Dictionary<int, Dial>();
		private readonly System.Collections.Generic.Dictionary<int,Dunk> _Dunk						= new System.Collections.Generic.Dictionary<int, Dunk>();
		private readonly System.Collections.Generic.Dictionary<int,DunkLens> _DunkLens				= new System.Collections.Generic.Dictionary<int, DunkLens>();
		private readonly System.Collections.Generic.Dictionary<int,FinalPoint> _FinalPoint			= new System.Collections.Generic.Dictionary<int, FinalPoint>();
		/// <summary>
		/// Global has no id field, so this table is keyed by the float in its first column,
		/// role_fireSpeed. That is why its key type and the GetGlobal parameter are float.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<float,Global> _Global				= new System.Collections.Generic.Dictionary<float, Global>();
		private readonly System.Collections.Generic.Dictionary<int,League> _League					= new System.Collections.Generic.Dictionary<int, League>();
		private readonly System.Collections.Generic.Dictionary<int,LeagueConfig> _LeagueConfig		= new System.Collections.Generic.Dictionary<int, LeagueConfig>();
		private readonly System.Collections.Generic.Dictionary<int,LeagueConfigNew> _LeagueConfigNew= new System.Collections.Generic.Dictionary<int, LeagueConfigNew>();
		private readonly System.Collections.Generic.Dictionary<int,LeagueNew> _LeagueNew			= new System.Collections.Generic.Dictionary<int, LeagueNew>();
		private readonly System.Collections.Generic.Dictionary<int,LevelChange> _LevelChange		= new System.Collections.Generic.Dictionary<int, LevelChange>();
		private readonly System.Collections.Generic.Dictionary<int,Rank> _Rank						= new System.Collections.Generic.Dictionary<int, Rank>();
		private readonly System.Collections.Generic.Dictionary<int,RoleActionAttri> _RoleActionAttri= new System.Collections.Generic.Dictionary<int, RoleActionAttri>();
		private readonly System.Collections.Generic.Dictionary<int,RoleAttri> _RoleAttri			= new System.Collections.Generic.Dictionary<int, RoleAttri>();
		private readonly System.Collections.Generic.Dictionary<int,RoleGroup> _RoleGroup			= new System.Collections.Generic.Dictionary<int, RoleGroup>();
		private readonly System.Collections.Generic.Dictionary<int,Shoot> _Shoot					= new System.Collections.Generic.Dictionary<int, Shoot>();
		private readonly System.Collections.Generic.Dictionary<int,Team> _Team						= new System.Collections.Generic.Dictionary<int, Team>();

		/// <summary>
		/// Runs all nineteen loaders in turn. Each loader reads its own asset and fills only its
		/// own dictionary, so the order has no effect on the result. If one loader throws, every
		/// loader after it is skipped and the exception leaves the constructor.
		/// </summary>
		public Csv()
		{
            loadBasicBall();
            loadBasicRole();
            loadBasicScene();
            loadDial();
            loadDunk();
            loadDunkLens();
            loadFinalPoint();
            loadGlobal();
            loadLeague();
            loadLeagueConfig();
            loadLeagueConfigNew();
            loadLeagueNew();
            loadLevelChange();
            loadRank();
            loadRoleActionAttri();
            loadRoleAttri();
            loadRoleGroup();
            loadShoot();
            loadTeam();
		}

		/// <summary>
		/// Returns the row with this id, or null when no row has it. Callers must check for null,
		/// because a missing id never throws here.
		/// </summary>
		public BasicBall GetBasicBall(int id)
		{
			BasicBall _value;
			if(_BasicBall.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		/// <summary>
		/// Returns the dictionary's live key view, not a copy. The dictionary is only written
		/// during construction, so the view stays the same for as long as the instance exists.
		/// </summary>
		public System.Collections.Generic.Dictionary<int, BasicBall>.KeyCollection KeysOfBasicBall()
		{
			return _BasicBall.Keys;
		}

		/// <summary>
		/// Parses data/BasicBall into BasicBall records. Every loader below uses the same steps:
		/// load the text asset, normalise the line endings, skip three header rows, split each row
		/// on commas, and parse each cell by its fixed column index.
		/// </summary>
		private void loadBasicBall()
		{
			// Resources.Load returns null when the asset is missing. Reading .text then throws
			// NullReferenceException, and construction fails.
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/BasicBall");
			// TrimEnd removes trailing whitespace and blank trailing rows, so no empty row reaches
			// int.Parse at the end. All line feeds are then removed. For example, three header
			// rows and one data row, each ending in CR LF, become four rows separated only by CR.
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			// Rows must end in CR or CR LF. In a file that uses only LF, removing the line feeds
			// joins everything into one row, so the header skip leaves no data.
			string[] allLines		= allText.Split('\r');
			// Starts at index 3, because the first three rows are headers that are never parsed. A
			// file with three or fewer rows leaves the table empty.
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				BasicBall _newNode = new BasicBall();
				// This is a plain comma split with no quoting, so no cell may contain a comma. A
				// row with too few cells throws IndexOutOfRangeException at the first index past
				// its end.
				string[] curLine 				= allLines[_i].Split(',');
				// int.Parse uses the current culture and throws FormatException on an empty or
				// non-numeric cell. That stops this loader and every loader after it.
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.resource				= curLine[1];
				// ParseUtil.ParseInt2 turns cell 2 into an int array. The text format that array
				// cells use is defined in ParseUtil.
				_newNode.unlockType				= ParseUtil.ParseInt2(curLine[2]);
				_newNode.levelUnlock			= int.Parse(curLine[3]);
				_newNode.videoUnlock			= int.Parse(curLine[4]);
				// Add throws ArgumentException when an id appears twice, so a duplicate id stops
				// construction instead of replacing the earlier row.
				_BasicBall.Add(_newNode.id,_newNode);
			}
		}
		/// <summary>
		/// Works the same way as GetBasicBall, returning null on a missing role id.
		/// </summary>
		public BasicRole GetBasicRole(int id)
		{
			BasicRole _value;
			if(_BasicRole.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, BasicRole>.KeyCollection KeysOfBasicRole()
		{
			return _BasicRole.Keys;
		}

		/// <summary>
		/// Parses data/BasicRole the same way as loadBasicBall, with twelve columns. modelType sits
		/// at index 2, so unlockType and every column after it are one index later than in
		/// BasicBall.
		/// </summary>
		private void loadBasicRole()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/BasicRole");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				BasicRole _newNode = new BasicRole();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.resource				= curLine[1];
				_newNode.modelType				= int.Parse(curLine[2]);
				_newNode.unlockType				= ParseUtil.ParseInt2(curLine[3]);
				_newNode.levelUnlock			= int.Parse(curLine[4]);
				_newNode.videoUnlock			= int.Parse(curLine[5]);
				_newNode.chestUnlock			= int.Parse(curLine[6]);
				// cheerAct, dunkAct and colorValue are array cells, and each is parsed by
				// ParseInt2 like unlockType.
				_newNode.cheerAct				= ParseUtil.ParseInt2(curLine[7]);
				_newNode.dunkAct				= ParseUtil.ParseInt2(curLine[8]);
				_newNode.standAct				= int.Parse(curLine[9]);
				_newNode.colorGroup				= int.Parse(curLine[10]);
				_newNode.colorValue				= ParseUtil.ParseInt2(curLine[11]);
				_BasicRole.Add(_newNode.id,_newNode);
			}
		}
		public BasicScene GetBasicScene(int id)
		{
			BasicScene _value;
			if(_BasicScene.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, BasicScene>.KeyCollection KeysOfBasicScene()
		{
			return _BasicScene.Keys;
		}

		/// <summary>
		/// Four columns: id, resource, the unlockType array, and unlockNumber.
		/// </summary>
		private void loadBasicScene()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/BasicScene");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				BasicScene _newNode = new BasicScene();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.resource				= curLine[1];
				_newNode.unlockType				= ParseUtil.ParseInt2(curLine[2]);
				_newNode.unlockNumber			= int.Parse(curLine[3]);
				_BasicScene.Add(_newNode.id,_newNode);
			}
		}
		public Dial GetDial(int id)
		{
			Dial _value;
			if(_Dial.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, Dial>.KeyCollection KeysOfDial()
		{
			return _Dial.Keys;
		}

		/// <summary>
		/// Six integer columns. The good range is read from indices 2 and 3 and the perfect range
		/// from 4 and 5, so the columns in the asset must follow that order.
		/// </summary>
		private void loadDial()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/Dial");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				Dial _newNode = new Dial();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.difficulty				= int.Parse(curLine[1]);
				_newNode.good_begin				= int.Parse(curLine[2]);
				_newNode.good_end				= int.Parse(curLine[3]);
				_newNode.perfect_begin			= int.Parse(curLine[4]);
				_newNode.perfect_end			= int.Parse(curLine[5]);
				_Dial.Add(_newNode.id,_newNode);
			}
		}
		public Dunk GetDunk(int id)
		{
			Dunk _value;
			if(_Dunk.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, Dunk>.KeyCollection KeysOfDunk()
		{
			return _Dunk.Keys;
		}

		/// <summary>
		/// Mixes plain and array cells. Indices 4 and 6 go through ParseInt2, index 5 through
		/// ParseFloat2, and index 7 through ParseInt3, which produces the jagged int[][] stored in
		/// offsetNum.
		/// </summary>
		private void loadDunk()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/Dunk");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				Dunk _newNode = new Dunk();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.dunkActFrame			= int.Parse(curLine[1]);
				_newNode.basketActID			= int.Parse(curLine[2]);
				_newNode.basketActFrame			= int.Parse(curLine[3]);
				_newNode.dunkLensFrameGroup		= ParseUtil.ParseInt2(curLine[4]);
				_newNode.dunkLensSpeed			= ParseUtil.ParseFloat2(curLine[5]);
				_newNode.touchFrame				= ParseUtil.ParseInt2(curLine[6]);
				_newNode.offsetNum				= ParseUtil.ParseInt3(curLine[7]);
				_Dunk.Add(_newNode.id,_newNode);
			}
		}
		public DunkLens GetDunkLens(int id)
		{
			DunkLens _value;
			if(_DunkLens.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, DunkLens>.KeyCollection KeysOfDunkLens()
		{
			return _DunkLens.Keys;
		}

		/// <summary>
		/// Eleven columns. areaPosition and the four frame columns are float arrays, and areaLength
		/// and areaWidth are single floats.
		/// </summary>
		private void loadDunkLens()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/DunkLens");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				DunkLens _newNode = new DunkLens();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.areaPosition			= ParseUtil.ParseFloat2(curLine[1]);
				// Single floats are parsed with InvariantCulture, so a '.' decimal separator reads
				// the same on any device locale. The integer field at index 6 still uses int.Parse
				// with the current culture.
				_newNode.areaLength				= float.Parse(curLine[2], CultureInfo.InvariantCulture);
				_newNode.areaWidth				= float.Parse(curLine[3], CultureInfo.InvariantCulture);
				// lensPosition and lensRotation come from ParseFloat3 as jagged float arrays, one
				// inner array per group in the cell.
				_newNode.lensPosition			= ParseUtil.ParseFloat3(curLine[4]);
				_newNode.lensRotation			= ParseUtil.ParseFloat3(curLine[5]);
				_newNode.field					= int.Parse(curLine[6]);
				_newNode.frame1Num				= ParseUtil.ParseFloat2(curLine[7]);
				_newNode.frame2Num				= ParseUtil.ParseFloat2(curLine[8]);
				_newNode.frame3Num				= ParseUtil.ParseFloat2(curLine[9]);
				_newNode.frame4Num				= ParseUtil.ParseFloat2(curLine[10]);
				_DunkLens.Add(_newNode.id,_newNode);
			}
		}
		public FinalPoint GetFinalPoint(int id)
		{
			FinalPoint _value;
			if(_FinalPoint.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, FinalPoint>.KeyCollection KeysOfFinalPoint()
		{
			return _FinalPoint.Keys;
		}

		/// <summary>
		/// Three integer columns: id, difficulty and final_point.
		/// </summary>
		private void loadFinalPoint()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/FinalPoint");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				FinalPoint _newNode = new FinalPoint();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.difficulty				= int.Parse(curLine[1]);
				_newNode.final_point			= int.Parse(curLine[2]);
				_FinalPoint.Add(_newNode.id,_newNode);
			}
		}
		/// <summary>
		/// Finds the row by exact float equality, so the argument must equal the parsed
		/// role_fireSpeed exactly. For example, a cell of 0.5 is found by GetGlobal(0.5f). Like
		/// every Get method here, it returns null on a miss.
		/// </summary>
		public Global GetGlobal(float id)
		{
			Global _value;
			if(_Global.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<float, Global>.KeyCollection KeysOfGlobal()
		{
			return _Global.Keys;
		}

		/// <summary>
		/// Parses data/Global into twelve columns. Each data row becomes one entry keyed by its
		/// first cell rather than by an id.
		/// </summary>
		private void loadGlobal()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/Global");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				Global _newNode = new Global();
				string[] curLine 				= allLines[_i].Split(',');
				// Column 0 is both a setting and the dictionary key used below. Two rows with the
				// same role_fireSpeed value make Add throw.
				_newNode.role_fireSpeed			= float.Parse(curLine[0], CultureInfo.InvariantCulture);
				_newNode.role_attriID			= int.Parse(curLine[1]);
				_newNode.baseRoleID				= int.Parse(curLine[2]);
				_newNode.baseBallID				= int.Parse(curLine[3]);
				_newNode.baseSceneID			= int.Parse(curLine[4]);
				_newNode.dunkAreaNum			= ParseUtil.ParseInt2(curLine[5]);
				_newNode.diaCountAD				= int.Parse(curLine[6]);
				_newNode.unlockBall				= ParseUtil.ParseInt2(curLine[7]);
				_newNode.diaChest				= ParseUtil.ParseInt2(curLine[8]);
				_newNode.diaProgress			= int.Parse(curLine[9]);
				// tableTime is the only float array in this table. The other array cells here are
				// parsed with ParseInt2.
				_newNode.tableTime				= ParseUtil.ParseFloat2(curLine[10]);
				_newNode.shootArea				= ParseUtil.ParseInt2(curLine[11]);
				_Global.Add(_newNode.role_fireSpeed,_newNode);
			}
		}
		public League GetLeague(int id)
		{
			League _value;
			if(_League.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, League>.KeyCollection KeysOfLeague()
		{
			return _League.Keys;
		}

		/// <summary>
		/// Fifteen integer columns: id, then seven score thresholds at indices 1 to 7, then seven
		/// rewards at indices 8 to 14 in the same tier order.
		/// </summary>
		private void loadLeague()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/League");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				League _newNode = new League();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.Scorebronze			= int.Parse(curLine[1]);
				_newNode.Scoresilver			= int.Parse(curLine[2]);
				_newNode.Scoregold				= int.Parse(curLine[3]);
				_newNode.Scoreplatinum			= int.Parse(curLine[4]);
				_newNode.Scorediamond			= int.Parse(curLine[5]);
				_newNode.Scoremaster			= int.Parse(curLine[6]);
				_newNode.Scorechallenger		= int.Parse(curLine[7]);
				_newNode.rewardbronze			= int.Parse(curLine[8]);
				_newNode.rewardsilver			= int.Parse(curLine[9]);
				_newNode.rewardgold				= int.Parse(curLine[10]);
				_newNode.rewardplatinum			= int.Parse(curLine[11]);
				_newNode.rewarddiamond			= int.Parse(curLine[12]);
				_newNode.rewardmaster			= int.Parse(curLine[13]);
				_newNode.rewardchallenger		= int.Parse(curLine[14]);
				_League.Add(_newNode.id,_newNode);
			}
		}
		public LeagueConfig GetLeagueConfig(int id)
		{
			LeagueConfig _value;
			if(_LeagueConfig.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, LeagueConfig>.KeyCollection KeysOfLeagueConfig()
		{
			return _LeagueConfig.Keys;
		}

		/// <summary>
		/// Twelve columns. All are integers except stepName at index 1.
		/// </summary>
		private void loadLeagueConfig()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/LeagueConfig");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				LeagueConfig _newNode = new LeagueConfig();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				// stepName is stored as the raw cell text. The row split does not trim it, so any
				// spaces around it are kept.
				_newNode.stepName				= curLine[1];
				_newNode.promotionZone			= int.Parse(curLine[2]);
				_newNode.relegationZone			= int.Parse(curLine[3]);
				_newNode.degradedZone			= int.Parse(curLine[4]);
				_newNode.growCycle				= int.Parse(curLine[5]);
				_newNode.promotionIntegral		= int.Parse(curLine[6]);
				_newNode.relegationIntegral		= int.Parse(curLine[7]);
				_newNode.degradedIntegral		= int.Parse(curLine[8]);
				_newNode.upperlimit				= int.Parse(curLine[9]);
				_newNode.winreward				= int.Parse(curLine[10]);
				_newNode.losereward				= int.Parse(curLine[11]);
				_LeagueConfig.Add(_newNode.id,_newNode);
			}
		}
		public LeagueConfigNew GetLeagueConfigNew(int id)
		{
			LeagueConfigNew _value;
			if(_LeagueConfigNew.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, LeagueConfigNew>.KeyCollection KeysOfLeagueConfigNew()
		{
			return _LeagueConfigNew.Keys;
		}

		/// <summary>
		/// Seven columns. This is a shorter layout than LeagueConfig: the three zone columns are
		/// dropped, and a single integral column replaces the three integral columns.
		/// </summary>
		private void loadLeagueConfigNew()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/LeagueConfigNew");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				LeagueConfigNew _newNode = new LeagueConfigNew();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.stepName				= curLine[1];
				_newNode.growCycle				= int.Parse(curLine[2]);
				_newNode.integral				= int.Parse(curLine[3]);
				_newNode.upperlimit				= int.Parse(curLine[4]);
				_newNode.winreward				= int.Parse(curLine[5]);
				_newNode.losereward				= int.Parse(curLine[6]);
				_LeagueConfigNew.Add(_newNode.id,_newNode);
			}
		}
		public LeagueNew GetLeagueNew(int id)
		{
			LeagueNew _value;
			if(_LeagueNew.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, LeagueNew>.KeyCollection KeysOfLeagueNew()
		{
			return _LeagueNew.Keys;
		}

		/// <summary>
		/// Uses the same fifteen-column layout and parsing as loadLeague, read from data/LeagueNew
		/// into its own dictionary.
		/// </summary>
		private void loadLeagueNew()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/LeagueNew");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				LeagueNew _newNode = new LeagueNew();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.Scorebronze			= int.Parse(curLine[1]);
				_newNode.Scoresilver			= int.Parse(curLine[2]);
				_newNode.Scoregold				= int.Parse(curLine[3]);
				_newNode.Scoreplatinum			= int.Parse(curLine[4]);
				_newNode.Scorediamond			= int.Parse(curLine[5]);
				_newNode.Scoremaster			= int.Parse(curLine[6]);
				_newNode.Scorechallenger		= int.Parse(curLine[7]);
				_newNode.rewardbronze			= int.Parse(curLine[8]);
				_newNode.rewardsilver			= int.Parse(curLine[9]);
				_newNode.rewardgold				= int.Parse(curLine[10]);
				_newNode.rewardplatinum			= int.Parse(curLine[11]);
				_newNode.rewarddiamond			= int.Parse(curLine[12]);
				_newNode.rewardmaster			= int.Parse(curLine[13]);
				_newNode.rewardchallenger		= int.Parse(curLine[14]);
				_LeagueNew.Add(_newNode.id,_newNode);
			}
		}
		public LevelChange GetLevelChange(int id)
		{
			LevelChange _value;
			if(_LevelChange.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, LevelChange>.KeyCollection KeysOfLevelChange()
		{
			return _LevelChange.Keys;
		}

		/// <summary>
		/// Five integer columns: id, then gradient1 to gradient4.
		/// </summary>
		private void loadLevelChange()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/LevelChange");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				LevelChange _newNode = new LevelChange();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.gradient1				= int.Parse(curLine[1]);
				_newNode.gradient2				= int.Parse(curLine[2]);
				_newNode.gradient3				= int.Parse(curLine[3]);
				_newNode.gradient4				= int.Parse(curLine[4]);
				_LevelChange.Add(_newNode.id,_newNode);
			}
		}
		public Rank GetRank(int id)
		{
			Rank _value;
			if(_Rank.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, Rank>.KeyCollection KeysOfRank()
		{
			return _Rank.Keys;
		}

		/// <summary>
		/// Nine columns, with stepName as text at index 1 and integers everywhere else.
		/// </summary>
		private void loadRank()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/Rank");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				Rank _newNode = new Rank();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.stepName				= curLine[1];
				_newNode.stepLv					= int.Parse(curLine[2]);
				_newNode.rankExp				= int.Parse(curLine[3]);
				_newNode.rankAdd				= int.Parse(curLine[4]);
				_newNode.award					= int.Parse(curLine[5]);
				_newNode.roundWin				= int.Parse(curLine[6]);
				_newNode.roundLose				= int.Parse(curLine[7]);
				_newNode.roundAdd				= int.Parse(curLine[8]);
				_Rank.Add(_newNode.id,_newNode);
			}
		}
		public RoleActionAttri GetRoleActionAttri(int id)
		{
			RoleActionAttri _value;
			if(_RoleActionAttri.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, RoleActionAttri>.KeyCollection KeysOfRoleActionAttri()
		{
			return _RoleActionAttri.Keys;
		}

		/// <summary>
		/// id plus ten float columns, all parsed with InvariantCulture.
		/// </summary>
		private void loadRoleActionAttri()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/RoleActionAttri");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				RoleActionAttri _newNode = new RoleActionAttri();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.m_TurnBackRetime		= float.Parse(curLine[1], CultureInfo.InvariantCulture);
				_newNode.m_BallOffMin			= float.Parse(curLine[2], CultureInfo.InvariantCulture);
				_newNode.m_BallOffMax			= float.Parse(curLine[3], CultureInfo.InvariantCulture);
				_newNode.m_ToBallRetime			= float.Parse(curLine[4], CultureInfo.InvariantCulture);
				_newNode.m_TouchDownOffMin		= float.Parse(curLine[5], CultureInfo.InvariantCulture);
				_newNode.m_TouchDownOffMax		= float.Parse(curLine[6], CultureInfo.InvariantCulture);
				_newNode.m_ToNearRetime			= float.Parse(curLine[7], CultureInfo.InvariantCulture);
				_newNode.m_RushStopDistance		= float.Parse(curLine[8], CultureInfo.InvariantCulture);
				_newNode.m_DodgeRetime			= float.Parse(curLine[9], CultureInfo.InvariantCulture);
				_newNode.m_CheckDistance		= float.Parse(curLine[10], CultureInfo.InvariantCulture);
				_RoleActionAttri.Add(_newNode.id,_newNode);
			}
		}
		public RoleAttri GetRoleAttri(int id)
		{
			RoleAttri _value;
			if(_RoleAttri.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, RoleAttri>.KeyCollection KeysOfRoleAttri()
		{
			return _RoleAttri.Keys;
		}

		/// <summary>
		/// id plus fifteen float columns at indices 1 to 15. A row with fewer than sixteen cells
		/// throws IndexOutOfRangeException.
		/// </summary>
		private void loadRoleAttri()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/RoleAttri");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				RoleAttri _newNode = new RoleAttri();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.m_LightHitStr			= float.Parse(curLine[1], CultureInfo.InvariantCulture);
				_newNode.m_HeavyHitStr			= float.Parse(curLine[2], CultureInfo.InvariantCulture);
				_newNode.m_MaxSpeed				= float.Parse(curLine[3], CultureInfo.InvariantCulture);
				_newNode.m_MaxSpeedWithBall		= float.Parse(curLine[4], CultureInfo.InvariantCulture);
				_newNode.m_TurnSpeedMin			= float.Parse(curLine[5], CultureInfo.InvariantCulture);
				_newNode.m_TurnSpeedMax			= float.Parse(curLine[6], CultureInfo.InvariantCulture);
				_newNode.m_TurnSpeedWithBall	= float.Parse(curLine[7], CultureInfo.InvariantCulture);
				_newNode.m_Decel				= float.Parse(curLine[8], CultureInfo.InvariantCulture);
				_newNode.m_Accel				= float.Parse(curLine[9], CultureInfo.InvariantCulture);
				_newNode.m_AccelWithBall		= float.Parse(curLine[10], CultureInfo.InvariantCulture);
				_newNode.m_HitTime				= float.Parse(curLine[11], CultureInfo.InvariantCulture);
				_newNode.m_HitFlyTime			= float.Parse(curLine[12], CultureInfo.InvariantCulture);
				_newNode.m_DodgeTime			= float.Parse(curLine[13], CultureInfo.InvariantCulture);
				_newNode.m_IdleSpeed			= float.Parse(curLine[14], CultureInfo.InvariantCulture);
				_newNode.m_SprintSpeed			= float.Parse(curLine[15], CultureInfo.InvariantCulture);
				_RoleAttri.Add(_newNode.id,_newNode);
			}
		}
		public RoleGroup GetRoleGroup(int id)
		{
			RoleGroup _value;
			if(_RoleGroup.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, RoleGroup>.KeyCollection KeysOfRoleGroup()
		{
			return _RoleGroup.Keys;
		}

		/// <summary>
		/// Five columns. enemySkin at index 4 is an int array, and the rest are integers.
		/// </summary>
		private void loadRoleGroup()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/RoleGroup");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				RoleGroup _newNode = new RoleGroup();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.role					= int.Parse(curLine[1]);
				_newNode.start					= int.Parse(curLine[2]);
				_newNode.end					= int.Parse(curLine[3]);
				_newNode.enemySkin				= ParseUtil.ParseInt2(curLine[4]);
				_RoleGroup.Add(_newNode.id,_newNode);
			}
		}
		public Shoot GetShoot(int id)
		{
			Shoot _value;
			if(_Shoot.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, Shoot>.KeyCollection KeysOfShoot()
		{
			return _Shoot.Keys;
		}

		/// <summary>
		/// Three integer columns: id, frame_hit_rate and dial.
		/// </summary>
		private void loadShoot()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/Shoot");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				Shoot _newNode = new Shoot();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.frame_hit_rate			= int.Parse(curLine[1]);
				_newNode.dial					= int.Parse(curLine[2]);
				_Shoot.Add(_newNode.id,_newNode);
			}
		}
		/// <summary>
		/// Returns null on a missing id, like every Get method in this class.
		/// </summary>
		public Team GetTeam(int id)
		{
			Team _value;
			if(_Team.TryGetValue(id,out _value))
			{
				return _value;
			}
			return null;
		}

		public System.Collections.Generic.Dictionary<int, Team>.KeyCollection KeysOfTeam()
		{
			return _Team.Keys;
		}

		/// <summary>
		/// Six columns. aiGroup at index 3 is an int array. attriID and actionAttriID are stored as
		/// plain integers, and they are not checked against the RoleAttri or RoleActionAttri tables
		/// while loading.
		/// </summary>
		private void loadTeam()
		{
			TextAsset _textAsset	= Resources.Load<TextAsset>("data/Team");
			string allText			= _textAsset.text.TrimEnd().Replace("\n",string.Empty);
			string[] allLines		= allText.Split('\r');
			for(int _i = 3; _i < allLines.Length ;_i ++)
			{
				Team _newNode = new Team();
				string[] curLine 				= allLines[_i].Split(',');
				_newNode.id						= int.Parse(curLine[0]);
				_newNode.teamID					= int.Parse(curLine[1]);
				_newNode.teamPlayerID			= int.Parse(curLine[2]);
				_newNode.aiGroup				= ParseUtil.ParseInt2(curLine[3]);
				_newNode.attriID				= int.Parse(curLine[4]);
				_newNode.actionAttriID			= int.Parse(curLine[5]);
				_Team.Add(_newNode.id,_newNode);
			}
		}
	}
}
