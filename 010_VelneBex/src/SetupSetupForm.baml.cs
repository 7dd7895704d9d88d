#pragma warning disable 1591

namespace VelneBex {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Baml2006;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shell;
    using System.Xaml;
    
    
    /// <summary>
    /// SetupSetupForm
    /// </summary>
    public partial class SetupSetupForm : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/TVPanel;component/component/setupsetupform.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.SetupPage = ((VelneBex.SetupSetupForm)(target));
            return;
            case 2:
            this.baseGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.ItemPanel = ((System.Windows.Controls.StackPanel)(target));
            return;
            case 4:
            this.btSleep = ((System.Windows.Controls.Button)(target));
            return;
            case 5:
            this.tbSleep = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.btAnalogSetting = ((System.Windows.Controls.Button)(target));
            return;
            case 7:
            this.tbAnalogSetting = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.btMarquee = ((System.Windows.Controls.Button)(target));
            return;
            case 9:
            this.tbMarquee = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 10:
            this.btUpdate = ((System.Windows.Controls.Button)(target));
            return;
            case 11:
            this.tbUpdate = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 12:
            this.btSnapshot = ((System.Windows.Controls.Button)(target));
            return;
            case 13:
            this.tbSnapshot = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 14:
            this.btScan = ((System.Windows.Controls.Button)(target));
            return;
            case 15:
            this.tbScan = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 16:
            this.btUI = ((System.Windows.Controls.Button)(target));
            return;
            case 17:
            this.tbUI = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 18:
            this.btOther = ((System.Windows.Controls.Button)(target));
            return;
            case 19:
            this.tbOther = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 20:
            this.btMultiView = ((System.Windows.Controls.Button)(target));
            return;
            case 21:
            this.tbMultiView = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 22:
            this.ButtonPanel = ((System.Windows.Controls.DockPanel)(target));
            return;
            case 23:
            this.btApply = ((System.Windows.Controls.Button)(target));
            return;
            case 24:
            this.btCancel = ((System.Windows.Controls.Button)(target));
            return;
            case 25:
            this.btOK = ((System.Windows.Controls.Button)(target));
            return;
            case 26:
            this.SleepPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 27:
            this.sliTime = ((System.Windows.Controls.Slider)(target));
            return;
            case 28:
            this.lbTime = ((System.Windows.Controls.Label)(target));
            return;
            case 29:
            this.rLogOff = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 30:
            this.rReboot = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 31:
            this.rShutdown = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 32:
            this.btPower = ((System.Windows.Controls.Button)(target));
            return;
            case 33:
            this.rHibernate = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 34:
            this.btCancelSleep = ((System.Windows.Controls.Button)(target));
            return;
            case 35:
            this.lbMin = ((System.Windows.Controls.Label)(target));
            return;
            case 36:
            this.rCloseAP = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 37:
            this.MarqueePanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 38:
            this.cbRepeatCount = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 39:
            this.sliRepeatCount = ((System.Windows.Controls.Slider)(target));
            return;
            case 40:
            this.lbRepeatCountValue = ((System.Windows.Controls.Label)(target));
            return;
            case 41:
            this.sliDistance = ((System.Windows.Controls.Slider)(target));
            return;
            case 42:
            this.lbDistanceValue = ((System.Windows.Controls.Label)(target));
            return;
            case 43:
            this.sliMoveInterval = ((System.Windows.Controls.Slider)(target));
            return;
            case 44:
            this.lbMoveIntervalValue = ((System.Windows.Controls.Label)(target));
            return;
            case 45:
            this.lbDistance = ((System.Windows.Controls.Label)(target));
            return;
            case 46:
            this.lbMoveInterval = ((System.Windows.Controls.Label)(target));
            return;
            case 47:
            this.sliNextInterval = ((System.Windows.Controls.Slider)(target));
            return;
            case 48:
            this.lbNextIntervalValue = ((System.Windows.Controls.Label)(target));
            return;
            case 49:
            this.lbNextInterval = ((System.Windows.Controls.Label)(target));
            return;
            case 50:
            this.lbRepeatCountValueUnit = ((System.Windows.Controls.Label)(target));
            return;
            case 51:
            this.lbDistanceValueUnit = ((System.Windows.Controls.Label)(target));
            return;
            case 52:
            this.lbMoveIntervalValueUnit = ((System.Windows.Controls.Label)(target));
            return;
            case 53:
            this.lbNextInteralValueUnit = ((System.Windows.Controls.Label)(target));
            return;
            case 54:
            this.tbMarqueeContent = ((System.Windows.Controls.TextBox)(target));
            return;
            case 55:
            this.lbMarqueeContent = ((System.Windows.Controls.Label)(target));
            return;
            case 56:
            this.tbMarqueeTextFile = ((System.Windows.Controls.TextBox)(target));
            return;
            case 57:
            this.btApplyText = ((System.Windows.Controls.Button)(target));
            return;
            case 58:
            this.btSelectTextFile = ((System.Windows.Controls.Button)(target));
            return;
            case 59:
            this.rbInputText = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 60:
            this.rbSelectFile = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 61:
            this.btStartMarquee = ((System.Windows.Controls.Button)(target));
            return;
            case 62:
            this.ATVPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 63:
            this.lbDenoiselevel = ((System.Windows.Controls.Label)(target));
            return;
            case 64:
            this.sliDenoise = ((System.Windows.Controls.Slider)(target));
            return;
            case 65:
            this.cbAdvDenoise = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 66:
            this.lbDenoiseValue = ((System.Windows.Controls.Label)(target));
            return;
            case 67:
            this.cbAnalogAudioOutput = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 68:
            this.lbAnalogAudioOutput = ((System.Windows.Controls.Label)(target));
            return;
            case 69:
            this.OtherPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 70:
            this.cbMultiLanguage = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 71:
            this.lbMultiLnaguage = ((System.Windows.Controls.Label)(target));
            return;
            case 72:
            this.cbEnableDefaultSource = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 73:
            this.tbEnableDEfaultSource = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 74:
            this.btRM = ((System.Windows.Controls.Button)(target));
            return;
            case 75:
            this.lbBoss = ((System.Windows.Controls.Label)(target));
            return;
            case 76:
            this.cbFNkey = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 77:
            this.lbMinKey = ((System.Windows.Controls.Label)(target));
            return;
            case 78:
            this.lbMinAdd = ((System.Windows.Controls.Label)(target));
            return;
            case 79:
            this.cbMinAlphakey = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 80:
            this.lbRestoreKey = ((System.Windows.Controls.Label)(target));
            return;
            case 81:
            this.cbRestoreAlphakey = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 82:
            this.lbFNKey = ((System.Windows.Controls.Label)(target));
            return;
            case 83:
            this.cbTimeZone = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 84:
            this.lbTimeZone = ((System.Windows.Controls.Label)(target));
            return;
            case 85:
            this.UpdatePanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 86:
            this.cbAutoUpdate = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 87:
            this.btUpdateCheck = ((System.Windows.Controls.Button)(target));
            return;
            case 88:
            this.btUpdateStart = ((System.Windows.Controls.Button)(target));
            return;
            case 89:
            this.btUpdatePause = ((System.Windows.Controls.Button)(target));
            return;
            case 90:
            this.btUpdateAbort = ((System.Windows.Controls.Button)(target));
            return;
            case 91:
            this.lbStatus = ((System.Windows.Controls.Label)(target));
            return;
            case 92:
            this.lbDownloaded = ((System.Windows.Controls.Label)(target));
            return;
            case 93:
            this.lbStatusMsg = ((System.Windows.Controls.Label)(target));
            return;
            case 94:
            this.lbDownloadedMsg = ((System.Windows.Controls.Label)(target));
            return;
            case 95:
            this.pbUpdateState = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 96:
            this.tbUpdateLog = ((System.Windows.Controls.TextBox)(target));
            return;
            case 97:
            this.SnapshotPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 98:
            this.ScanPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 99:
            this.cbDevice = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 100:
            this.lbDevice = ((System.Windows.Controls.Label)(target));
            return;
            case 101:
            this.btDevice = ((System.Windows.Controls.Button)(target));
            return;
            case 102:
            this.cbSource = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 103:
            this.lbSource = ((System.Windows.Controls.Label)(target));
            return;
            case 104:
            this.btSource = ((System.Windows.Controls.Button)(target));
            return;
            case 105:
            this.btSourceBack = ((System.Windows.Controls.Button)(target));
            return;
            case 106:
            this.cbInputType = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 107:
            this.lbInputType = ((System.Windows.Controls.Label)(target));
            return;
            case 108:
            this.btInputType = ((System.Windows.Controls.Button)(target));
            return;
            case 109:
            this.btInputTypeBack = ((System.Windows.Controls.Button)(target));
            return;
            case 110:
            this.cbCountry = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 111:
            this.lbCountry = ((System.Windows.Controls.Label)(target));
            return;
            case 112:
            this.btCountryBack = ((System.Windows.Controls.Button)(target));
            return;
            case 113:
            this.btDefaultTable = ((System.Windows.Controls.Button)(target));
            return;
            case 114:
            this.btScanNow = ((System.Windows.Controls.Button)(target));
            return;
            case 115:
            this.lbChannelCount = ((System.Windows.Controls.Label)(target));
            return;
            case 116:
            this.pbScan = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 117:
            this.cbSpacing = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 118:
            this.tbScanResult = ((System.Windows.Controls.TextBox)(target));
            return;
            case 119:
            this.lbScanTime = ((System.Windows.Controls.Label)(target));
            return;
            case 120:
            this.cb8VSB = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 121:
            this.cbQAMSTD = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 122:
            this.cbQAMHRC = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 123:
            this.cbQAMIRC = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 124:
            this.lbAdvOption = ((System.Windows.Controls.Label)(target));
            return;
            case 125:
            this.cbCheckLock = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 126:
            this.cbAntenna = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 127:
            this.cbSkipTestChannel = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 128:
            this.tbDebug = ((System.Windows.Controls.TextBox)(target));
            return;
            case 129:
            this.cbSkipScramble = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 130:
            this.grAV = ((System.Windows.Controls.Grid)(target));
            return;
            case 131:
            this.lbSVideoStandard = ((System.Windows.Controls.Label)(target));
            return;
            case 132:
            this.cbSVideoStandard = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 133:
            this.lbCompositeStandard = ((System.Windows.Controls.Label)(target));
            return;
            case 134:
            this.cbCompositeStandard = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 135:
            this.lbYpbprStandard = ((System.Windows.Controls.Label)(target));
            return;
            case 136:
            this.cbYpbprStandard = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 137:
            this.cbSymbolRate = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 138:
            this.lbSymbolRate = ((System.Windows.Controls.Label)(target));
            return;
            case 139:
            this.grDiseqc = ((System.Windows.Controls.Grid)(target));
            return;
            case 140:
            this.lbSatelliteName = ((System.Windows.Controls.Label)(target));
            return;
            case 141:
            this.cbSatelliteName = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 142:
            this.lbLowOscillator = ((System.Windows.Controls.Label)(target));
            return;
            case 143:
            this.lbHighOscillator = ((System.Windows.Controls.Label)(target));
            return;
            case 144:
            this.lbLNBSwitch = ((System.Windows.Controls.Label)(target));
            return;
            case 145:
            this.lbMHZ1 = ((System.Windows.Controls.Label)(target));
            return;
            case 146:
            this.lbMHZ2 = ((System.Windows.Controls.Label)(target));
            return;
            case 147:
            this.lbMHZ3 = ((System.Windows.Controls.Label)(target));
            return;
            case 148:
            this.tbLowOscillator = ((System.Windows.Controls.TextBox)(target));
            return;
            case 149:
            this.tbHighOscillator = ((System.Windows.Controls.TextBox)(target));
            return;
            case 150:
            this.tbLNBSwitch = ((System.Windows.Controls.TextBox)(target));
            return;
            case 151:
            this.lbSelectLNB = ((System.Windows.Controls.Label)(target));
            return;
            case 152:
            this.cbSelectLNB = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 153:
            this.btDiseqcOK = ((System.Windows.Controls.Button)(target));
            return;
            case 154:
            this.btDiseqcCancel = ((System.Windows.Controls.Button)(target));
            return;
            case 155:
            this.grDiseqclist = ((System.Windows.Controls.Grid)(target));
            return;
            case 156:
            this.cbDiseqc = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 157:
            this.lbDiseqcCount = ((System.Windows.Controls.Label)(target));
            return;
            case 158:
            this.cbFirstSatellite = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 159:
            this.cbSecondSatellite = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 160:
            this.cbThirdSatellite = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 161:
            this.cbFourthSatellite = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 162:
            this.btFirstSatellite = ((System.Windows.Controls.Button)(target));
            return;
            case 163:
            this.btSecondSatellite = ((System.Windows.Controls.Button)(target));
            return;
            case 164:
            this.btThirdSatellite = ((System.Windows.Controls.Button)(target));
            return;
            case 165:
            this.btFourthSatellite = ((System.Windows.Controls.Button)(target));
            return;
            case 166:
            this.UIPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 167:
            this.cbTransparent = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 168:
            this.cbColor = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 169:
            this.lbColor = ((System.Windows.Controls.Label)(target));
            return;
            case 170:
            this.cbBackgroundColor = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 171:
            this.lbBackgroundColor = ((System.Windows.Controls.Label)(target));
            return;
            case 172:
            this.lbBorderSize = ((System.Windows.Controls.Label)(target));
            return;
            case 173:
            this.sliBorderSize = ((System.Windows.Controls.Slider)(target));
            return;
            case 174:
            this.cbBackground = ((System.Windows.Controls.CheckBox)(target));
            return;
            case 175:
            this.cbChangeThtme = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 176:
            this.lbChangeTheme = ((System.Windows.Controls.Label)(target));
            return;
            case 177:
            this.tbBackgroundPath = ((System.Windows.Controls.TextBox)(target));
            return;
            case 178:
            this.btBackground = ((System.Windows.Controls.Button)(target));
            return;
            case 179:
            this.lbTransparentlevel = ((System.Windows.Controls.Label)(target));
            return;
            case 180:
            this.sliTransparentlevel = ((System.Windows.Controls.Slider)(target));
            return;
            case 181:
            this.lbPanelSize = ((System.Windows.Controls.Label)(target));
            return;
            case 182:
            this.sliPanelSize = ((System.Windows.Controls.Slider)(target));
            return;
            case 183:
            this.MultiViewPanel = ((System.Windows.Controls.Grid)(target));
            return;
            case 184:
            this.cbCountMV = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 185:
            this.lbMultiView = ((System.Windows.Controls.Label)(target));
            return;
            case 186:
            this.lbDefaultMVnumber = ((System.Windows.Controls.Label)(target));
            return;
            case 187:
            this.lbModeMV = ((System.Windows.Controls.Label)(target));
            return;
            case 188:
            this.rbMVPOP = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 189:
            this.rbMVPIP = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 190:
            this.lbTVWall = ((System.Windows.Controls.Label)(target));
            return;
            case 191:
            this.lbModeTW = ((System.Windows.Controls.Label)(target));
            return;
            case 192:
            this.rbTWPOP = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 193:
            this.rbTWPIP = ((System.Windows.Controls.RadioButton)(target));
            return;
            case 194:
            this.cbCountTW = ((System.Windows.Controls.ComboBox)(target));
            return;
            case 195:
            this.lbDefaultTWnumber = ((System.Windows.Controls.Label)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
