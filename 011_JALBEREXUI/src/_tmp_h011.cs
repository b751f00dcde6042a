namespace JALBEREX.Core.Domain.Enum { public enum TipoRegraCD { ApenasPaleteriaManual = 1, ControleCBeSIsemAgendamento = 2 } public enum TipoEnderecamentoPaleteEnum { Reestocagem = 1 } }
