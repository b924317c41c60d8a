/*
 * Exception for a failed micro-orchestration run that can also carry status details: message,
 * status code, atom number and name, phase and micro-orchestration name. The detailed constructors
 * fill those fields and the shorter ones leave them at their defaults. The serialization
 * constructor and GetObjectData move all six through SerializationInfo under matching keys. Its
 * error identifier is always MicroOrchestrationExecutionFailure.
 */
using System;
using System.Runtime.Serialization;
using Intuit.Spc.Foundations.Subsystem.Orchestration.Services;

namespace Intuit.Spc.Foundations.Subsystem.Orchestration
{
    /**
     * Thrown if execution of micro-orchestration failed.
     */
    [Serializable]
    public class SpcfMicroOrchestrationFailedException : SpcfMicroOrchestrationModuleException
    {
        private const long serialVersionUID = (-581410797818863819L);

        /// <summary>
        /// The string fields start empty and the atom number at 0, so instances built without
        /// status details report those values.
        /// </summary>
        private String mSpcfStatusMessage = "";

        private SpcfMicroOrchestrationStatusCodeEnum mSpcfStatusCode;

        private int mSpcfStatusAtomNumber = 0;

        private SpcfMicroOrchestrationPhaseEnum mSpcfStatusPhase;

        private String mSpcfStatusAtomName = "";


        private String mSpcfStatusMicroOrchestrationName = "";

        /// <summary>
        /// Reads the six status values by the keys GetObjectData writes; renaming a key on only one
        /// side makes deserialization fail.
        /// </summary>
        public SpcfMicroOrchestrationFailedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            mSpcfStatusMessage = info.GetString("SpcfStatusMessage");
            mSpcfStatusCode = (SpcfMicroOrchestrationStatusCodeEnum)info.GetValue("SpcfStatusCode", typeof(SpcfMicroOrchestrationStatusCodeEnum));
            mSpcfStatusAtomNumber = info.GetInt32("SpcfStatusAtomNumber");
            mSpcfStatusPhase = (SpcfMicroOrchestrationPhaseEnum)info.GetValue("SpcfStatusPhase", typeof(SpcfMicroOrchestrationPhaseEnum));
            mSpcfStatusAtomName = info.GetString("SpcfStatusAtomName");
            mSpcfStatusMicroOrchestrationName = info.GetString("SpcfStatusMicroOrchestrationName");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then the status fields under the keys the serialization
            // constructor reads.
            base.GetObjectData(info, context);
            info.AddValue("SpcfStatusMessage", mSpcfStatusMessage);
            info.AddValue("SpcfStatusCode", mSpcfStatusCode);
            info.AddValue("SpcfStatusAtomNumber", mSpcfStatusAtomNumber);
            info.AddValue("SpcfStatusPhase", mSpcfStatusPhase);
            info.AddValue("SpcfStatusAtomName", mSpcfStatusAtomName);
            info.AddValue("SpcfStatusMicroOrchestrationName", mSpcfStatusMicroOrchestrationName);
        }

        /// <summary>
        /// Wraps the text, so "timeout" becomes "Micro-Orchestration Execution failed: 'timeout'.";
        /// the status fields keep their defaults.
        /// </summary>
        public SpcfMicroOrchestrationFailedException(String message)
            : base("Micro-Orchestration Execution failed: '" + message + "'.")
        {
        }

        /// <summary>
        /// SpcfMicroOrchestration uses this for unexpected exceptions. The message is passed as is,
        /// and the status fields keep their defaults.
        /// </summary>
        public SpcfMicroOrchestrationFailedException(String message, Exception e)
            : base(message, e)
        {
        }

        public SpcfMicroOrchestrationFailedException(
                String message,
                Exception e,
                SpcfMicroOrchestrationStatusCodeEnum statusCode,
                int atomNumber,
                String atomName,
                SpcfMicroOrchestrationPhaseEnum phase,
                String microOrchestrationName)
            : base(message, e)
        {
            // SpcfStatusMessage holds the message exactly as given here, with no wrapping.
            mSpcfStatusMessage = message;
            mSpcfStatusCode = statusCode;
            mSpcfStatusAtomNumber = atomNumber;
            mSpcfStatusPhase = phase;
            mSpcfStatusAtomName = atomName;
            mSpcfStatusMicroOrchestrationName = microOrchestrationName;
        }

        public SpcfMicroOrchestrationFailedException(
                String message,
                SpcfMicroOrchestrationStatusCodeEnum statusCode,
                int atomNumber,
                String atomName,
                SpcfMicroOrchestrationPhaseEnum phase,
                String microOrchestrationName)
            : base(message)
        {
            mSpcfStatusMessage = message;
            mSpcfStatusCode = statusCode;
            mSpcfStatusAtomNumber = atomNumber;
            mSpcfStatusPhase = phase;
            mSpcfStatusAtomName = atomName;
            mSpcfStatusMicroOrchestrationName = microOrchestrationName;
        }

        public SpcfMicroOrchestrationFailedException(Exception e) : base(e)
        {
        }

        /// <summary>
        /// Returns the same value for every instance, whatever status code was set.
        /// </summary>
        public override SpcfMicroOrchestrationErrorEnum SpcfMicroOrchestrationError
        {
            get
            {
                return SpcfMicroOrchestrationErrorEnum.MicroOrchestrationExecutionFailure;
            }
        }

        public virtual String SpcfStatusAtomName
        {
            get
            {
                return mSpcfStatusAtomName;
            }
        }
        
        public virtual int SpcfStatusAtomNumber
        {
            get
            {
                return mSpcfStatusAtomNumber;
            }
        }
        
        public virtual SpcfMicroOrchestrationStatusCodeEnum SpcfStatusCode
        {
            get
            {
                return mSpcfStatusCode;
            }
        }

        public virtual String SpcfStatusMessage
        {
            get
            {
                return mSpcfStatusMessage;
            }
        }

        public virtual String SpcfStatusMicroOrchestrationName
        {
            get
            {
                return mSpcfStatusMicroOrchestrationName;
            }
        }

        public virtual SpcfMicroOrchestrationPhaseEnum SpcfStatusPhase
        {
            get
            {
                return mSpcfStatusPhase;
            }
        }
        
    }
}
