// The arbitrary-precision decimal the game calls BigDecimal, from the package ExtendedNumerics.BigDecimal.
global using BigDecimal = ExtendedNumerics.BigDecimal;
