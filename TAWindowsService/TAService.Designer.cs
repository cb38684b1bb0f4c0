namespace TAWindowsService
{
    partial class TAService
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tmrTA = new System.Timers.Timer();
            this.tmrClocking = new System.Timers.Timer();
            this.tmrSetDeviceTime = new System.Timers.Timer();
            this.tmrSendDatatoFSTerminals = new System.Timers.Timer();
            this.tmrSendUserTemplate = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.tmrTA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrClocking)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrSetDeviceTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrSendDatatoFSTerminals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrSendUserTemplate)).BeginInit();
            // 
            // tmrTA
            // 
            this.tmrTA.Enabled = true;
            this.tmrTA.Interval = 60000D;
            this.tmrTA.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrTA_Elapsed);
            // 
            // tmrClocking
            // 
            this.tmrClocking.Enabled = true;
            this.tmrClocking.Interval = 60000D;
            this.tmrClocking.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrClocking_Elapsed);
            // 
            // tmrSetDeviceTime
            // 
            this.tmrSetDeviceTime.Enabled = true;
            this.tmrSetDeviceTime.Interval = 60000D;
            this.tmrSetDeviceTime.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrSetDeviceTime_Elapsed);
            // 
            // tmrSendDatatoFSTerminals
            // 
            this.tmrSendDatatoFSTerminals.Interval = 6000D;
            this.tmrSendDatatoFSTerminals.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrSendDatatoFSTerminals_Elapsed);
            // 
            // tmrSendUserTemplate
            // 
            this.tmrSendUserTemplate.Enabled = true;
            this.tmrSendUserTemplate.Interval = 30000D;
            this.tmrSendUserTemplate.Elapsed += new System.Timers.ElapsedEventHandler(this.tmrSendUserTemplate_Elapsed);
            // 
            // TAService
            // 
            this.ServiceName = "TAService";
            ((System.ComponentModel.ISupportInitialize)(this.tmrTA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrClocking)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrSetDeviceTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrSendDatatoFSTerminals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tmrSendUserTemplate)).EndInit();

        }

        #endregion

        private System.Timers.Timer tmrTA;
        private System.Timers.Timer tmrClocking;
        private System.Timers.Timer tmrSetDeviceTime;
        private System.Timers.Timer tmrSendDatatoFSTerminals;
        private System.Timers.Timer tmrSendUserTemplate;
    }
}
